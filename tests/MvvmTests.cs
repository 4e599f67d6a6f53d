/*
 * The tests cover RelayCommand with a typed parameter and a predicate, the lock it holds while its
 * returned task runs, and the doNotLock option. They also cover XamlSafeList and
 * XamlSafeDictionary, which give the default value for missing entries.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using WELLATO.XForms.Controls.Mvvm;
using Xunit;

namespace WELLATO.XForms.Controls.Tests
{
    public class MvvmTests
    {
        [Fact]
        public void RelayCommandPassesTypedParameterAndHonoursPredicate()
        {
            var received = new List<int>();
            var command = new RelayCommand<int>(received.Add, i => i > 0);

            command.Execute(5);
            Assert.False(command.CanExecute(0));
            // Execute checks the predicate first, so 0 is never passed on and only 5 is recorded.
            command.Execute(0);

            Assert.Equal(new[] { 5 }, received);
        }

        [Fact]
        public async Task RelayCommandStaysLockedWhileTaskRuns()
        {
            var run = new TaskCompletionSource<bool>();
            var released = new TaskCompletionSource<bool>();
            var runs = 0;
            var changes = 0;
            // The task stays pending until SetResult is called, so the command stays locked until
            // then.
            var command = new RelayCommand(() => { runs++; return run.Task; });
            // There are two expected changes: one when the command locks and one when it releases.
            // The release is signalled when CanExecute turns true again.
            command.CanExecuteChanged += (s, e) =>
            {
                changes++;
                if (command.CanExecute(null)) released.TrySetResult(true);
            };

            command.Execute(null);
            Assert.False(command.CanExecute(null));
            // A second Execute while the command is locked does not start another run.
            command.Execute(null);
            Assert.Equal(1, runs);

            run.SetResult(true);
            // The wait lasts up to 5 s without failing on its own; the assertions that follow
            // decide the result.
            await Task.WhenAny(released.Task, Task.Delay(5000));
            Assert.True(command.CanExecute(null));
            Assert.Equal(2, changes);
        }

        [Fact]
        public void RelayCommandWithDoNotLockStartsSecondRun()
        {
            var run = new TaskCompletionSource<bool>();
            var runs = 0;
            // With doNotLock, the second Execute starts a run while the first task is still
            // pending. The final SetResult only completes that task.
            var command = new RelayCommand(() => { runs++; return run.Task; }, doNotLock: true);

            command.Execute(null);
            command.Execute(null);

            Assert.Equal(2, runs);
            run.SetResult(true);
        }

        [Fact]
        public void SafeListReadPastCountGivesDefault()
        {
            var list = new XamlSafeList<string>(new[] { "a" });

            Assert.Equal("a", list[0]);
            // Reading past Count returns null instead of throwing.
            Assert.Null(list[1]);
        }

        [Fact]
        public void SafeDictionaryConvertsDictionaryAndReadsMissingKeyAsDefault()
        {
            // The dictionary is made through a conversion from Dictionary<int, string>. Keys can
            // then be read as the string "1" or the int 1, and a missing key reads as null.
            XamlSafeDictionary<int, string> dictionary = new Dictionary<int, string> { { 1, "one" }, { 2, "two" } };

            Assert.Equal("one", dictionary["1"]);
            Assert.Equal("two", dictionary[1]);
            Assert.Null(dictionary["3"]);
            dictionary.Add("3", "three");
            Assert.True(dictionary.ContainsKey("3"));
            Assert.Equal("three", dictionary["3"]);

            var values = new List<string>();
            foreach (var value in dictionary) values.Add(value);
            Assert.Equal(new[] { "one", "two" }, values);

            // Viewed as IDictionary<string, string>, it counts all three entries, and Clear
            // removes them.
            IDictionary<string, string> pairs = dictionary;
            Assert.Equal(3, pairs.Count);
            pairs.Clear();
            Assert.False(pairs.ContainsKey("1"));
        }
    }
}
