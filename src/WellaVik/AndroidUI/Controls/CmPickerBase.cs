using System;
using Android.Content;
using Android.Util;
using WellaVik.Android.Common.Controls.RowButtons;

namespace WellaVik.AndroidUI.Controls
{
    /// <summary>
    /// A form row that opens a picker when tapped and shows the picked value as its selected caption.
    /// </summary>
    public abstract class CmPickerBase : CmRowButtonCounterTitleNecessityArrow
    {
        protected CmPickerBase(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Click += CmPickerBase_Click;
        }

        protected abstract bool HasValue { get; }

        protected abstract string GetFormattedValue();

        protected abstract void ShowPicker();

        protected void ApplyValue()
        {
            SelectedCaption = HasValue ? GetFormattedValue() : string.Empty;
        }

        private void CmPickerBase_Click(object sender, EventArgs e)
        {
            ShowPicker();
        }
    }
}
