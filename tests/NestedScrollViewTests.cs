/*
 * NestedScrollView is checked as a one-row list. Its binding context becomes the only item, shown
 * through a ViewCell holding Content, and selection is cleared at once. With FillViewport, Content
 * gets the list's height inside a CoordinatorLayout.
 */
using WELLATO.XForms.Controls.Stubs;
using Xamarin.Forms;
using Xunit;

namespace WELLATO.XForms.Controls.Tests
{
    public class NestedScrollViewTests
    {
        public NestedScrollViewTests()
        {
            PlatformStandIn.Init();
        }

        [Fact]
        public void BindingContextShowsContentAsSingleRowAndSelectionIsCleared()
        {
            var content = new Label();
            var view = new NestedScrollView { Content = content };

            view.BindingContext = "model";

            // The item is the binding context itself, not its contents.
            Assert.Equal(new object[] { "model" }, view.ItemsSource);
            Assert.Same(content, Assert.IsType<ViewCell>(view.TemplatedItems[0]).View);

            view.SelectedItem = "model";
            Assert.Null(view.SelectedItem);
        }

        [Fact]
        public void FillViewportGivesContentTheHeightOfTheListInCoordinatorLayout()
        {
            var view = new NestedScrollView { Content = new Label(), FillViewport = true };
            var layout = new CoordinatorLayout { ScrollableView = view, ExpandedHeader = new BoxView { HeightRequest = 100 } };

            PlatformStandIn.Render(new ContentPage { Content = layout }, 400, 800);

            // 800 is the page height passed to Render, which the list fills.
            Assert.Equal(800, view.Content.HeightRequest);
        }
    }
}
