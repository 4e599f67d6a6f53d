/*
 * Label carrying a bindable MaxLines integer, default 0; the shown code only stores the value.
 */
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
    public class MultiLineLabel : Label
    {
        public static readonly BindableProperty MaxLinesProperty =
            BindableProperty.Create(nameof(MaxLines), typeof(int), typeof(MultiLineLabel), 0);
        public int MaxLines 
        {
			get => (int)GetValue(MaxLinesProperty);
			set => SetValue(MaxLinesProperty, value);
		}
	}
}
