/*
 * Base for items held in a parent's Children, adding an IsShown flag whose every set raises
 * PropertyChanged.
 */
namespace WELLATO.XForms.Controls.Models
{
    public abstract class ChildListItem : ListItem
    {
        public bool IsShown
        {
            get
            {
                return _isShown;
            }
            set
            {
                _isShown = value;
                OnPropertyChanged();
            }
        }
        bool _isShown = false;
    }
}
