using System.Collections.Generic;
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

        [Fact]
        public void PlatformScrollReachesScrollOffsetAndScrolledOnlyWhenYChanges()
        {
            var list = new ListView();
            var scrolled = new List<double>();
            list.Scrolled += (s, e) => scrolled.Add(e.ScrollY);

            list.SendScrolled(new ScrolledEventArgs(0, 10));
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

            Assert.Equal(new[] { "ScrollTop" }, changed);
        }
    }
}
