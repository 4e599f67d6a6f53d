/*
 * Each test builds a CoordinatorLayout around a fresh ListView with known header heights and
 * renders it on a page through PlatformStandIn. The tests check the header stack the layout gives
 * the list, the pinned headers that follow the scroll offset, the refreshing view's timed expand
 * and collapse, and the setups the layout refuses when it is parented. The numbered heights are
 * the values the assertions trace.
 */
using System;
using System.Diagnostics;
using System.Threading;
using WELLATO.XForms.Controls.Stubs;
using Xamarin.Forms;
using Xunit;

// The platform stand-in and its ticker are shared by all tests.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace WELLATO.XForms.Controls.Tests
{
    /// <summary>
    /// xUnit creates a new instance for each test, so every test gets its own list and layout.
    /// </summary>
    public class CoordinatorLayoutTests
    {
        readonly ListView _list;
        readonly CoordinatorLayout _layout;

        public CoordinatorLayoutTests()
        {
            PlatformStandIn.Init();
            _list = new ListView();
            _layout = new CoordinatorLayout
            {
                ScrollableView = _list,
                RefreshingView = new BoxView { HeightRequest = 60 },
                ExpandedHeader = new BoxView { HeightRequest = 200 },
                CollapsedHeaderTemplate = new DataTemplate(() => new BoxView { HeightRequest = 50 }),
                StickyHeaderTemplate = new DataTemplate(() => new BoxView { HeightRequest = 40 }),
                Header = new BoxView { HeightRequest = 10 },
            };
        }

        [Fact]
        public void HeaderStackBecomesListHeaderAndPinnedHeadersShowPastLimit()
        {
            PlatformStandIn.Render(new ContentPage { Content = _layout }, 400, 800);

            // The expected stack order is refreshing view, expanded header, collapsed header,
            // sticky header, Header. The collapsed and sticky entries come from templates, so they
            // are identified by height rather than by instance.
            var stack = Assert.IsType<StackLayout>(_list.Header);
            Assert.Equal(5, stack.Children.Count);
            Assert.Same(_layout.RefreshingView, stack.Children[0]);
            Assert.Same(_layout.ExpandedHeader, stack.Children[1]);
            Assert.Equal(50, stack.Children[2].HeightRequest);
            Assert.Equal(40, stack.Children[3].HeightRequest);
            Assert.Same(_layout.Header, stack.Children[4]);

            // The list comes first in the grid. Another instance of each template is pinned above
            // it.
            var grid = Assert.IsType<Grid>(_layout.Content);
            Assert.Same(_list, grid.Children[0]);
            var collapsed = grid.Children[1];
            var sticky = grid.Children[2];
            Assert.Equal(new[] { 50.0, 40.0 }, new[] { collapsed.HeightRequest, sticky.HeightRequest });
            // At scroll offset 0 both pinned headers start hidden.
            Assert.False(collapsed.IsVisible || sticky.IsVisible);

            // The limit is the stack's 300 less the collapsed, sticky and Header heights: 200.
            _list.SendScrolled(new ScrolledEventArgs(0, 201));
            Assert.True(collapsed.IsVisible && sticky.IsVisible);

            // At exactly 200 the headers hide again, so reaching the limit does not count as
            // passing it.
            _list.SendScrolled(new ScrolledEventArgs(0, 200));
            Assert.False(collapsed.IsVisible || sticky.IsVisible);
        }

        [Fact]
        public void IsRefreshingExpandsRefreshingViewAndCollapsesItTwoSecondsAfter()
        {
            var page = new ContentPage { Content = _layout };
            // Moving the layout to another page parents it a second time.
            page.Content = null;
            PlatformStandIn.Render(new ContentPage { Content = _layout }, 400, 800);
            var refreshingView = _layout.RefreshingView;
            // The view's HeightRequest was set to 60, but after rendering it starts collapsed at
            // 0.
            Assert.Equal(0, refreshingView.HeightRequest);

            _list.IsRefreshing = true;
            WaitFor(() => refreshingView.HeightRequest == 60, 2000);

            _list.IsRefreshing = false;
            // Timing starts when IsRefreshing turns false. The collapse must not finish before
            // 2000 ms, and WaitFor allows up to 5000 ms.
            var finished = Stopwatch.StartNew();
            WaitFor(() => refreshingView.HeightRequest == 0, 5000);
            Assert.True(finished.ElapsedMilliseconds >= 2000);
        }

        [Fact]
        public void WrongSetupIsRefused()
        {
            // A layout with no ScrollableView is refused as soon as a page takes it as content.
            Assert.Throws<NotSupportedException>(() => new ContentPage { Content = new CoordinatorLayout() });

            // The list's Header must be free, because the layout places its own header stack
            // there.
            _list.Header = "set by the app";
            Assert.Throws<NotSupportedException>(() => new ContentPage { Content = _layout });

            // A collapsed template that produces a Cell instead of a View is refused.
            var layout = new CoordinatorLayout
            {
                ScrollableView = new ListView(),
                CollapsedHeaderTemplate = new DataTemplate(() => new TextCell()),
            };
            Assert.Throws<NotSupportedException>(() => new ContentPage { Content = layout });
        }

        /// <summary>
        /// The helper polls every 10 ms and fails with "timed out" once the elapsed time reaches
        /// the limit.
        /// </summary>
        static void WaitFor(Func<bool> condition, int milliseconds)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.ElapsedMilliseconds < milliseconds, "timed out");
                Thread.Sleep(10);
            }
        }
    }
}
