using System.Collections;
using System.Collections.Generic;

namespace WELLATO.XForms.Controls.Mvvm
{
    /// <summary>
    /// This class was created to solve the issue that could happen once calling an item from the iList
    /// by index, raising an aout of boundaryes exception in the case the index is bigger than the Count 
    /// property.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    public class XamlSafeList<T> : List<T>
    {
        public XamlSafeList()
        {
        }

        public XamlSafeList(IList<T> list)
        {
            if (list != null)
            {
                base.AddRange(list);
            }
        }
        /// <summary>
        /// Reads at or past Count return default(T); a negative index, the setter and access
        /// through List&lt;T&gt; still throw.
        /// </summary>
        public new T this[int index]
        {
            get => index < Count ? base[index] : default(T);
            set => base[index] = value;
        }
    }
}
