/*
 * The tests check the CornerRadius from Models, which the alias picks over the Xamarin.Forms type
 * of the same name. They cover the converter named on that struct, the constructors, equality with
 * its hash code, and IsUniform.
 */
using System;
using System.Reflection;
using WELLATO.XForms.Controls.Models;
using Xamarin.Forms;
using Xunit;
using CornerRadius = WELLATO.XForms.Controls.Models.CornerRadius;

namespace WELLATO.XForms.Controls.Tests
{
    public class CornerRadiusTests
    {
        /// <summary>
        /// The converter is reached the way XAML would reach it: through the
        /// TypeConverterAttribute's type name. A name that does not resolve makes the creation
        /// throw.
        /// </summary>
        static TypeConverter ConverterNamedOnStruct()
        {
            var attribute = typeof(CornerRadius).GetCustomAttribute<TypeConverterAttribute>();
            return (TypeConverter)Activator.CreateInstance(Type.GetType(attribute.ConverterTypeName));
        }

        [Fact]
        public void XamlStringsConvertThroughTheStructsConverter()
        {
            var converter = ConverterNamedOnStruct();

            Assert.Equal(new CornerRadius(4), converter.ConvertFromInvariantString("4"));
            Assert.Equal(new CornerRadius(4, 8), converter.ConvertFromInvariantString("4,8"));
            Assert.Equal(new CornerRadius(1, 2, 3, 4), converter.ConvertFromInvariantString("1, 2, 3, 4"));

            // Each of these strings fails a different way: no number, a count of three, and a part
            // that is not a number.
            foreach (var wrong in new[] { "", "1,2,3", "x" })
                Assert.Throws<InvalidOperationException>(() => converter.ConvertFromInvariantString(wrong));
        }

        [Fact]
        public void ConstructorsEqualityAndIsUniform()
        {
            var radius = new CornerRadius(4, 8);
            // The two-value constructor fills the corners as (a, b, a, b). The first value goes to
            // top-left and bottom-right, the second to top-right and bottom-left.
            Assert.Equal(new[] { 4.0, 8, 4, 8 }, new[] { radius.TopLeft, radius.TopRight, radius.BottomRight, radius.BottomLeft });

            var same = new CornerRadius(4, 8, 4, 8);
            Assert.True(radius == same && radius.Equals(same));
            Assert.Equal(radius.GetHashCode(), same.GetHashCode());

            // This value differs from the others only in bottom-left.
            var other = new CornerRadius(4, 8, 4, 9);
            Assert.True(radius != other);
            Assert.False(radius.Equals(other));

            Assert.False(radius.IsUniform());
            Assert.True(new CornerRadius(3).IsUniform());
        }
    }
}
