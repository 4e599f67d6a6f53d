/*
 * Turns the list view into a scroll container for a single view: the binding context becomes a
 * one-item source, and that row's cell wraps Content. Rows are sized unevenly with no separators,
 * selection is cleared at once, and with FillViewport set, Content is given the view's allocated
 * height.
 */
using System.Collections.Generic;
using WELLATO.XForms.Controls;
using WELLATO.XForms.Controls.Contracts;
using Xamarin.Forms;

namespace WELLATO.XForms.Controls
{
    [ContentProperty("Content")]
    public class NestedScrollView : ListView, ICoordinatableView
    {
        public NestedScrollView()
        {
            HasUnevenRows = true;
            SeparatorVisibility = SeparatorVisibility.None;
            ItemSelected += OnItemSelected;
        }

        protected override void OnBindingContextChanged()
        {
            base.OnBindingContextChanged();

            if (BindingContext != null)
                ItemsSource = new List<object> {BindingContext};
        }

        protected override Cell CreateDefault(object item)
        {
            // Every cell built here wraps the same Content instance.
            return new ViewCell { View = Content };
        }

        protected override void OnSizeAllocated(double width, double height)
        {
            base.OnSizeAllocated(width, height);

            if (Content != null && FillViewport)
                Content.HeightRequest = height;
        }

        void OnItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            // Clears the selection so the single row does not stay selected.
            SelectedItem = null;
        }

        new public View Content { get; set; }
        public bool FillViewport { get; set; }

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
