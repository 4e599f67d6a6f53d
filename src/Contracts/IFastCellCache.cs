/*
 * Contract with a single call that flushes cell caches.
 */
using Xamarin.Forms;
namespace WELLATO.XForms.Controls.Contracts
{
    public interface IFastCellCache
    {
        void FlushAllCaches();
    }
}
