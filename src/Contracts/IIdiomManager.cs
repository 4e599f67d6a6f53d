/*
 * Contract that reports which Xamarin.Forms target idiom applies.
 */
using Xamarin.Forms;
namespace WELLATO.XForms.Controls.Contracts
{
    public interface IIdiomManager
    {
        TargetIdiom GetTargetIdiom();
    }
}
