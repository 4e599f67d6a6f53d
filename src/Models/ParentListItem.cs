/*
 * Base for list items that own child items and can be shown expanded. Setting Children recomputes
 * HasChild and then resets IsExpanded to match it, and each of these steps raises its own change
 * notification.
 */
using System.Collections.Generic;
using System.Linq;

namespace WELLATO.XForms.Controls.Models
{
    public abstract class ParentListItem : ListItem
    {
        private bool _isExpanded;
        private bool _hasChild;
        private IEnumerable<ChildListItem> _children;


        public IEnumerable<ChildListItem> Children
        {
            get
            {
                return _children;
            }
            set
            {
                _children = value;
                OnSubListItemsChanged();
            }
        }

        /// <summary>
		/// Determines if this item should be rendered as expanded (opened).
		/// </summary>
		public bool IsExpanded
        {
            get
            {
                return _isExpanded;
            }
            set
            {
                _isExpanded = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
		/// True if the 'Children' enumerable holds any item; updated whenever Children is set.
		/// </summary>
		public bool HasChild
        {
            get
            {
                return _hasChild;
            }
            private set
            {
                _hasChild = value;
                OnPropertyChanged();
            }
        }

        
        private void OnSubListItemsChanged()
        {
            // Children is announced first, then HasChild and IsExpanded are announced through
            // their own setters.
            OnPropertyChanged(nameof(Children));
            // A null or empty sequence gives false; Any() stops after the first element.
            HasChild = _children != null && _children.Any();
            // Any manual expansion is overwritten each time Children is set, so items with
            // children open and items without children close.
            IsExpanded = HasChild;
        }
    }
}
