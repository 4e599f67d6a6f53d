/*
 * Contract for a view that raises scroll events and exposes refresh state and a header.
 */
using System;
using Xamarin.Forms;

namespace WELLATO.XForms.Controls.Contracts
{
    public interface ICoordinatableView
    {
        event EventHandler<ScrolledEventArgs> Scrolled;

        bool IsRefreshing { get; set; }
        object Header { get; set; }
    }
}
