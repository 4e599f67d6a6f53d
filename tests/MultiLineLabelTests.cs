/*
 * MaxLines defaults to 0 and takes a value bound in XAML once the page's binding context is set.
 */
using WELLATO.XForms.Controls.Stubs;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xunit;

namespace WELLATO.XForms.Controls.Tests
{
    public class MultiLineLabelTests
    {
        [Fact]
        public void MaxLinesDefaultsToZeroAndIsSetFromXaml()
        {
            PlatformStandIn.Init();
            Assert.Equal(0, new MultiLineLabel().MaxLines);

            var page = new ContentPage().LoadFromXaml(@"
<ContentPage xmlns=""http://xamarin.com/schemas/2014/forms""
             xmlns:controls=""clr-namespace:WELLATO.XForms.Controls;assembly=WELLATO.XForms.Controls"">
    <controls:MultiLineLabel MaxLines=""{Binding Lines}"" />
</ContentPage>");
            // The binding reads Lines from an anonymous object, so only the property name has to
            // match.
            page.BindingContext = new { Lines = 3 };

            var label = Assert.IsType<MultiLineLabel>(page.Content);
            Assert.Equal(3, label.MaxLines);
        }
    }
}
