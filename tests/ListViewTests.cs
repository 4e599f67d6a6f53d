/*
 * The tests use the Parent and Child items defined with the model tests. They check the flat
 * ItemsSource built from HierarchicalItemsSource, each row's template and binding context,
 * tap-driven collapse and expand, the scroll hooks and ScrollToTop.
 */
using System.Collections.Generic;
using System.Linq;
using WELLATO.XForms.Controls.Stubs;
using Xamarin.Forms;
using Xunit;

namespace WELLATO.XForms.Controls.Tests
{
    public class ListViewTests
    {
        public ListViewTests()
        {
            PlatformStandIn.Init();
        }

        /// <summary>
        /// The two templates differ only in Detail, so a test can tell which template produced each
        /// cell.
        /// </summary>
        static ListView HierarchicalList(Parent first, Parent second)
        {
            return new ListView
            {
                ParentItemTemplate = new DataTemplate(() => new TextCell { Detail = "parent" }),
                ChildItemTemplate = new DataTemplate(() => new TextCell { Detail = "child" }),
                HierarchicalItemsSource = new[] { first, second },
            };
        }

        [Fact]
        public void HierarchicalItemsSourceShowsParentsWithChildrenThroughTheirTemplates()
        {
            var first = new Parent { Children = new[] { new Child(), new Child() } };
            var second = new Parent();
            var list = HierarchicalList(first, second);

            // The second parent has no children, so it follows directly after the first parent's
            // two children.
            var rows = new object[] { first, first.Children.First(), first.Children.Last(), second };
            Assert.Equal(rows, list.ItemsSource.Cast<object>());
            var cells = rows.Select((row, i) => Assert.IsType<TextCell>(list.TemplatedItems[i])).ToList();
            Assert.Equal(new[] { "parent", "child", "child", "parent" }, cells.Select(c => c.Detail));
            // Each cell's BindingContext is the row item it was made for.
            Assert.Equal(rows, cells.Select(c => c.BindingContext));
        }

        [Fact]
        public void TapOnParentRemovesItsChildrenAndTheNextTapPutsThemBack()
        {
            var first = new Parent { Children = new[] { new Child(), new Child() } };
            var second = new Parent();
            var list = HierarchicalList(first, second);
            var rows = list.ItemsSource.Cast<object>().ToList();

            // The first parent starts expanded because it has children. A tap on row 0 removes
            // them and clears IsExpanded, and the next tap restores the same rows in the same
            // order.
            list.NotifyRowTapped(0, null);
            Assert.Equal(new object[] { first, second }, list.ItemsSource.Cast<object>());
            Assert.False(first.IsExpanded);

            list.NotifyRowTapped(0, null);
            Assert.Equal(rows, list.ItemsSource.Cast<object>());
            Assert.True(first.IsExpanded);
        }

        [Fact]
        public void TapOnParentWithoutChildrenOrOnDisabledListChangesNothing()
        {
            var first = new Parent { Children = new[] { new Child() } };
            var second = new Parent();
            var list = HierarchicalList(first, second);
            var rows = list.ItemsSource.Cast<object>().ToList();

            // The rows are first, its child, second, so index 2 is the second parent. It has no
            // children, so tapping it changes nothing.
            list.NotifyRowTapped(2, null);
            Assert.Equal(rows, list.ItemsSource.Cast<object>());

            // A disabled list ignores taps, so the first parent stays expanded.
            list.IsEnabled = false;
            list.NotifyRowTapped(0, null);
            Assert.Equal(rows, list.ItemsSource.Cast<object>());
            Assert.True(first.IsExpanded);
        }

        [Fact]
        public void PlatformScrollReachesScrollOffsetAndScrolledOnlyWhenYChanges()
        {
            var list = new ListView();
            var scrolled = new List<double>();
            list.Scrolled += (s, e) => scrolled.Add(e.ScrollY);

            list.SendScrolled(new ScrolledEventArgs(0, 10));
            // This second call changes only X. It raises no Scrolled event, and ScrollOffset keeps
            // X at 0.
            list.SendScrolled(new ScrolledEventArgs(5, 10));

            Assert.Equal(new[] { 10.0 }, scrolled);
            Assert.Equal(new Point(0, 10), list.ScrollOffset);
        }

        [Fact]
        public void ScrollToTopRaisesScrollTop()
        {
            var list = new ListView();
            var changed = new List<string>();
            list.PropertyChanged += (s, e) => changed.Add(e.PropertyName);

            list.ScrollToTop();

            // ScrollToTop raises PropertyChanged for "ScrollTop" and for no other property.
            Assert.Equal(new[] { "ScrollTop" }, changed);
        }
    }
}
