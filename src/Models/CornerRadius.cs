/*
 * Value type holding four corner radii, built from one, two or four numbers or implicitly from a
 * double, with text conversion delegated to CornerRadiusTypeConverter. Equality compares the four
 * values pairwise, and the hash mixes them in corner order, so ==, != and hashed lookups agree.
 */
using System;
using Xamarin.Forms;

namespace WELLATO.XForms.Controls.Models
{
#pragma warning disable PUB0001

    [TypeConverter(typeof(CornerRadiusTypeConverter))]
    public struct CornerRadius
    {
        public double TopLeft { get; set; }
        public double TopRight { get; set; }
        public double BottomRight { get; set; }
        public double BottomLeft { get; set; }

        internal bool IsDefault => TopLeft == 0 && TopRight == 0 && BottomRight == 0 && BottomLeft == 0;

        public CornerRadius(double uniformSize)
            : this(uniformSize, uniformSize, uniformSize, uniformSize)
        {
        }

        /// <summary>
        /// The horizontal size goes to the top-left and bottom-right corners and the vertical size
        /// to the other two, so (4, 8) gives 4, 8, 4, 8.
        /// </summary>
        public CornerRadius(double horizontalSize, double verticalSize)
            : this(horizontalSize, verticalSize, horizontalSize, verticalSize)
        {
        }

        public CornerRadius(double topLeft, double topRight, double bottomRight, double bottomLeft)
            : this()
        {
            TopLeft = topLeft;
            TopRight = topRight;
            BottomRight = bottomRight;
            BottomLeft = bottomLeft;
        }

        /// <summary>
        /// Lets a plain number be assigned, so 6 becomes 6 on all four corners.
        /// </summary>
        public static implicit operator CornerRadius(double uniformSize)
        {
            return new CornerRadius(uniformSize);
        }

        private bool Equals(CornerRadius other)
        {
            // double.Equals treats NaN as equal to NaN, unlike ==, so a radius with NaN corners
            // still equals itself.
            return TopLeft.Equals(other.TopLeft) && TopRight.Equals(other.TopRight) && BottomRight.Equals(other.BottomRight) && BottomLeft.Equals(other.BottomLeft);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            return obj is CornerRadius && Equals((CornerRadius)obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                var hashCode = TopLeft.GetHashCode();
                // Overflow wraps inside unchecked, and multiplying by 397 before each XOR makes
                // corner order affect the hash.
                hashCode = (hashCode * 397) ^ TopRight.GetHashCode();
                hashCode = (hashCode * 397) ^ BottomRight.GetHashCode();
                hashCode = (hashCode * 397) ^ BottomLeft.GetHashCode();
                return hashCode;
            }
        }

        public static bool operator ==(CornerRadius left, CornerRadius right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(CornerRadius left, CornerRadius right)
        {
            return !left.Equals(right);
        }

        public bool IsUniform()
        {
            // Uses ==, so a NaN corner makes this false; (5,5,5,5) is uniform, (5,5,5,0) is not.
            return TopLeft == TopRight && TopLeft == BottomLeft && TopLeft == BottomRight;
        }
    }
}
