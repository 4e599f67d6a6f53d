/*
 * Each comma-separated part is parsed with the invariant culture and NumberStyles.Number, which
 * allows spaces around the numbers, as in "1, 2, 3, 4". The part count then picks the CornerRadius
 * constructor. A null string, any part that fails to parse, or a count other than 1, 2 or 4 all
 * fall through to the InvalidOperationException.
 */
using System;
using System.Globalization;
using Xamarin.Forms;

namespace WELLATO.XForms.Controls.Models
{
    /// <summary>
    /// Converts a XAML string of 1, 2 or 4 comma-separated numbers into a CornerRadius, in the
    /// order of its constructors.
    /// </summary>
    public class CornerRadiusTypeConverter : TypeConverter
    {
        public override object ConvertFromInvariantString(string value)
        {
            if (value != null)
            {
                var parts = value.Split(',');
                var sizes = new double[parts.Length];
                var parsed = true;
                for (var i = 0; i < parts.Length; i++)
                    parsed &= double.TryParse(parts[i], NumberStyles.Number, CultureInfo.InvariantCulture, out sizes[i]);

                if (parsed)
                {
                    // A string such as "1,2,3" parses fully but has no matching case, so it also
                    // throws.
                    switch (sizes.Length)
                    {
                        case 1:
                            return new CornerRadius(sizes[0]);
                        case 2:
                            return new CornerRadius(sizes[0], sizes[1]);
                        case 4:
                            return new CornerRadius(sizes[0], sizes[1], sizes[2], sizes[3]);
                    }
                }
            }

            throw new InvalidOperationException($"Cannot convert \"{value}\" into {typeof(CornerRadius)}");
        }
    }
}
