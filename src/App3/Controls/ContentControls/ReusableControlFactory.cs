using Android.Content;
using Android.Util;
using Android.Views;

namespace App3.Controls.ContentControls
{
    /// <summary>
    /// The view created for a ReusableControlFactory tag of a layout: it records which layout it came
    /// from and its place among that layout's placeholders.
    /// </summary>
    public class ReusableControlFactory : View
    {
        public ReusableControlFactory(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public int XmlResourceId { get; private set; }

        public int Index { get; private set; }

        public void SetXmlResourceInfo(int xmlResId, int index)
        {
            XmlResourceId = xmlResId;
            Index = index;
        }
    }
}
