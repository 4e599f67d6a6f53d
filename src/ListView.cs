/*
 * Flattens a source of parent and child items into one observable list shown by the base list
 * view, and expands or collapses a parent's children in place when its row is tapped. Setting
 * HierarchicalItemsSource rebuilds the private _items and makes it the ItemsSource, so tap edits
 * change the rows on screen. Scroll positions from the base view are stored in ScrollOffset and
 * re-raised through this class's own Scrolled event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using WELLATO.XForms.Controls.Contracts;
using WELLATO.XForms.Controls.Models;
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
    public class ListView : Xamarin.Forms.ListView, ICoordinatableView
    {
        ObservableCollection<object> _items;
        Point _scrollOffset;

        public ListView()
        {
            ItemTapped += OnItemTapped;
            // The platform reports scrolls through the base ListView's Scrolled event.
            base.Scrolled += (s, e) => ScrollOffset = new Point(e.ScrollX, e.ScrollY);
            _items = new ObservableCollection<object>();
        }

        public void ScrollToTop()
        {
            // Does no scrolling itself; it only raises PropertyChanged with the name ScrollTop for
            // a listener to act on.
            OnPropertyChanged("ScrollTop");
        }

        void OnItemTapped(object sender, ItemTappedEventArgs e)
        {
            if (IsEnabled)
            {
                if (e.Item is ParentListItem item && item.HasChild)
                {
                    var isExpanded = item.IsExpanded;
                    if (!isExpanded)
                    {
                        // IndexOf gives -1 for an item not in _items, which sends its children to
                        // the top. For a parent at index 2 with three children, they land at 3, 4
                        // and 5, directly under it.
                        var index = _items.IndexOf(item) + 1;
                        foreach (var child in item.Children)
                            _items.Insert(index++, child);
                    }
                    else
                    {
                        // Remove drops the first matching occurrence of each child and ignores
                        // children that are not in the list.
                        foreach (var child in item.Children)
                            _items.Remove(child);
                    }
                    
                    // The flag is flipped only after the list edit, so the state read above
                    // decides between inserting and removing.
                    item.IsExpanded = !isExpanded;
                }
            }
        }

        /// <summary>
        /// Without an ItemTemplate, parent rows come from ParentItemTemplate and child rows from
        /// ChildItemTemplate.
        /// </summary>
        protected override Cell CreateDefault(object item)
        {
            var template = item is ParentListItem ? ParentItemTemplate : item is ChildListItem ? ChildItemTemplate : null;
            // Falls back to the base cell when no template matches or when the template's content
            // is not a Cell.
            return template?.CreateContent() as Cell ?? base.CreateDefault(item);
        }

        void OnItemsSourceChanged(IEnumerable source)
        {
            // Both assignments share one instance, so later tap edits to _items show up in the
            // displayed list.
            ItemsSource = _items = ConvertItemsSource(source);
        }

        ObservableCollection<object> ConvertItemsSource(IEnumerable source)
        {
            var listItems = new List<object>();

            if (source != null)
            {
                foreach (var item in source)
                {
                    listItems.Add(item);
                    // Each parent's children follow it directly, whatever its IsExpanded flag
                    // says; a null source yields an empty collection.
                    if (item is ParentListItem parentItem)
                    {
                        var children = parentItem.Children;
                        if (children != null) listItems.AddRange(children);
                    }
                }
            }

            return new ObservableCollection<object>(listItems);
        }

        /// <summary>
        /// A new value that is not an IEnumerable&lt;ListItem&gt; reaches the callback as null and
        /// gives an empty list.
        /// </summary>
        public static readonly BindableProperty HierarchicalItemsSourceProperty =
            BindableProperty.Create(nameof(HierarchicalItemsSource), typeof(IEnumerable<ListItem>) ,typeof(ListView), null, BindingMode.OneWay, null,
                (bindable, oldValue, newValue) => 
                    (bindable as ListView).OnItemsSourceChanged(newValue as IEnumerable<ListItem>));
        public IEnumerable<ListItem> HierarchicalItemsSource
        {
            get { return GetValue(HierarchicalItemsSourceProperty) as IEnumerable<ListItem>; }
            set { SetValue(HierarchicalItemsSourceProperty, value); }
        }

        public static readonly BindableProperty ParentItemTemplateProperty =
            BindableProperty.Create(nameof(ParentItemTemplate), typeof(DataTemplate), typeof(ListView));
        public DataTemplate ParentItemTemplate
        {
            get { return GetValue(ParentItemTemplateProperty) as DataTemplate; }
            set { SetValue(ParentItemTemplateProperty, value); }
        }

        public static readonly BindableProperty ChildItemTemplateProperty =
            BindableProperty.Create(nameof(ChildItemTemplate), typeof(DataTemplate), typeof(ListView));
        public DataTemplate ChildItemTemplate
        {
            get { return GetValue(ChildItemTemplateProperty) as DataTemplate; }
            set { SetValue(ChildItemTemplateProperty, value); }
        }

        public Point ScrollOffset
        {
            get { return _scrollOffset; } set
            {
                // Only a change of Y counts: a move along X alone leaves both the stored offset
                // and the event untouched.
                if (_scrollOffset.Y != value.Y)
                {
                    _scrollOffset = value;
                    Scrolled?.Invoke(this, new ScrolledEventArgs(value.X, value.Y));
                }
            }
        }
        public event EventHandler<ScrolledEventArgs> Scrolled;

        bool ICoordinatableView.IsRefreshing
        {
            get => IsRefreshing;
            set => IsRefreshing = value;
        }

        object ICoordinatableView.Header
        {
            get => Header;
            set => Header = value;
        }
    }
}
