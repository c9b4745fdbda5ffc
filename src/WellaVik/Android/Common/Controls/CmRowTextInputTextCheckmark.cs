/*
 * Builds a text input row whose input kind and hint come from layout attributes, with two marks
 * beside the field: a checkmark and a required-field marker. Text changes and focus loss on the
 * inner CmEditText are re-raised as this row's TextChanged and EditFinished events. TextChanged is
 * raised only after the marks have been updated from the new text.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using App3.Controls.ContentControls;
using WellaVik.Android.Common.Controls.Other;
using WellaVik.Android.Common.Controls.RowButtons;
using WellaVik.Android.Common.Enums;
using WellaVik.Android.Common.Helpers;
using Resource = WellaVik.AndroidUI.Resource;

namespace WellaVik.Android.Common.Controls
{
    /// <summary>
    /// A text input row: the hint comes from the layout's titleText and the kind of input from its
    /// customInputType (a CustomInputType name); a checkmark shows once the field holds text, and a
    /// marker shows on a required empty field.
    /// </summary>
    public class CmRowTextInputTextCheckmark : CustomControlBase
    {
        public CmEditText txtTextInput;
        private ImageView imgCheckmark;
        private ImageView imgNecessity;
        private bool? _IsCheckmarkVisible;
        private FieldNecessity _Necessity = FieldNecessity.None;

        public CmRowTextInputTextCheckmark(Context context, IAttributeSet attrs)
            : base(context, attrs, Resource.Layout.cm_row_text_input_text_checkmark)
        {
            SetLayoutPart(ref txtTextInput, Resource.Id.txtTextInput);
            SetLayoutPart(ref imgCheckmark, Resource.Id.imgCheckmark);
            SetLayoutPart(ref imgNecessity, Resource.Id.imgNecessity);

            // A missing or unknown customInputType makes TryParse fail and leaves inputType at the
            // enum's zero value, which is then applied like any other value.
            Enum.TryParse(attrs.GetStringAttributeValue(context, Resource.Attribute.customInputType, null), out CustomInputType inputType);
            CustomControlHelper.ApplyCustomInputType(inputType, txtTextInput, TypefaceStyle.Normal);
            CustomControlHelper.ApplyCustomHint(txtTextInput, attrs.GetStringAttributeValue(context, Resource.Attribute.titleText, string.Empty), TypefaceStyle.Normal);

            txtTextInput.TextChanged += TxtTextInput_TextChanged;
            txtTextInput.FocusChange += TxtTextInput_FocusChange;
            // Sets both marks for the initially empty field before any text arrives.
            UpdateMarks();
        }

        public event EventHandler TextChanged;

        /// <summary>
        /// Raised when the field loses the focus.
        /// </summary>
        public event EventHandler EditFinished;

        public string Text
        {
            get { return txtTextInput.Text; }
            set { txtTextInput.Text = value; }
        }

        public bool IsEnabled
        {
            get { return txtTextInput.Enabled; }
            set { txtTextInput.Enabled = value; }
        }

        /// <summary>
        /// Null: the checkmark shows while the field holds text; true or false forces it.
        /// </summary>
        public bool? IsCheckmarkVisible
        {
            get { return _IsCheckmarkVisible; }
            set
            {
                _IsCheckmarkVisible = value;
                UpdateMarks();
            }
        }

        public FieldNecessity Necessity
        {
            get { return _Necessity; }
            set
            {
                _Necessity = value;
                UpdateMarks();
            }
        }

        /// <summary>
        /// The marks are updated before listeners run, so handlers already see the row's final
        /// state. Setting Text from code raises this event as well.
        /// </summary>
        private void TxtTextInput_TextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            UpdateMarks();
            TextChanged?.Invoke(this, EventArgs.Empty);
        }

        private void TxtTextInput_FocusChange(object sender, FocusChangeEventArgs e)
        {
            // Gaining the focus raises nothing; only losing it counts as the end of an edit.
            if (!e.HasFocus)
            {
                EditFinished?.Invoke(this, EventArgs.Empty);
            }
        }

        private void UpdateMarks()
        {
            bool hasText = !string.IsNullOrEmpty(txtTextInput.Text);
            // Example: with IsCheckmarkVisible null, "" hides the checkmark and "12" shows it.
            // With false it stays hidden even for "12", and with true it shows even for "".
            imgCheckmark.Visibility = (_IsCheckmarkVisible ?? hasText) ? ViewStates.Visible : ViewStates.Gone;
            // Unlike the checkmark, this marker depends only on Required: any other necessity
            // never shows it, and filled text always hides it.
            imgNecessity.Visibility = _Necessity == FieldNecessity.Required && !hasText ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
