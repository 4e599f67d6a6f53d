/*
 * Option sets for border shape, page and progress bar orientation, and single or multiple
 * selection.
 */
using System;

namespace WELLATO.XForms.Controls
{
    public enum BorderShape
    {
        Rectangle,
        Circle
    }

    public enum PageOrientation
    {
        Portrait,
        Landscape
    }

    public enum ProgressBarOrientation
    {
        Horizontal,
        Vertical
    }

    public enum SelectionMode
    {
        Multiple,
        Single
    }
}
