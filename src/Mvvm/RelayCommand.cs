using System;
using System.Threading.Tasks;

namespace WELLATO.XForms.Controls.Mvvm
{
    /// <summary>
    /// Typed wrapper: the parameterless overloads pass straight to the base, while the typed ones
    /// wrap their delegates for its object-parameter form.
    /// </summary>
    public class RelayCommand<T> : RelayCommand
    {
        public RelayCommand(Action execute, Func<bool> canExecute = null, bool doNotLock = false)
            : base(execute, canExecute, doNotLock)
        {
        }

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute = null, bool doNotLock = false)
            : base(Convert(execute), Convert(canExecute), doNotLock)
        {
        }

        public RelayCommand(Func<Task> execute, Func<bool> canExecute = null, bool doNotLock = false)
            : base(execute, canExecute, doNotLock)
        {
        }

        public RelayCommand(Func<T, Task> execute, Func<T, bool> canExecute = null, bool doNotLock = false)
            : base(Convert(execute), Convert(canExecute), doNotLock)
        {
        }

        /// <summary>
        /// The parameter is cast to T, so a value of another type throws InvalidCastException when
        /// the command runs.
        /// </summary>
        private static Action<object> Convert(Action<T> execute)
        {
            return p => execute((T)p);
        }

        private static Func<object, Task> Convert(Func<T, Task> execute)
        {
            return p => execute((T)p);
        }

        /// <summary>
        /// A missing predicate stays null rather than being wrapped.
        /// </summary>
        private static Func<object, bool> Convert(Func<T, bool> canExecute)
        {
            if (canExecute == null)
                return null;

            return p => canExecute((T)p);
        }
    }
}
