/*
 * Base for bindable list items; the constructor wires TappedCommand to OnTapped, which subclasses
 * override and which does nothing by default.
 */
using Xamarin.Forms;

namespace WELLATO.XForms.Controls.Models
{
    public abstract class ListItem : NotifyPropertyChanged
    {
        public ListItem()
        {
            TappedCommand = new Command(OnTapped);
        }

        protected virtual void OnTapped()
        {
        }

        public Command TappedCommand { get; set; }
    }
}
