/*
 * Shows one editable model field as a form row and keeps the EditText and the EditableFieldModel's
 * Value in step in both directions. Typed text is written to the model, and a Value change raised
 * by the model is written back to the field. Each side writes only when the two differ, so one
 * edit does not echo back and forth between them. The editor action sets the model's IsEditing to
 * false, and IsEditing turning true moves the focus into the field. Every change to the text, to
 * Necessity or to HasNoTextImage re-evaluates the empty-field marker.
 */
using Android.Content;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Widget;
using App3.Controls.ContentControls;
using WellaVik.Android.Common.Controls.RowButtons;
using WellaVik.Android.Common.Helpers;
using WellaVik.UiController.Models.Inspection;
using Resource = WellaVik.AndroidUI.Resource;

namespace WellaVik.Android.Common.Controls
{
    /// <summary>
    /// A form row with an icon, a caption and a text field; while the field is empty and the row is
    /// not FieldNecessity.None, HasNoTextImage marks it.
    /// </summary>
    public class CmRowEditableVehicleReceptionInput : CustomControlBase
    {
        public EditText EditText;
        private ImageView imgIcon;
        private TextView lblCaption;
        private ImageView imgNoText;
        private FieldNecessity _Necessity = FieldNecessity.None;
        private int _HasNoTextImage = Resource.Drawable.ic_editbox_has_no_text;
        private int _Image;
        private int _MaxLength;
        private EditableFieldModel _FieldModel;

        public CmRowEditableVehicleReceptionInput(Context context, IAttributeSet attrs)
            : base(context, attrs, Resource.Layout.cm_row_editable_vehicle_reception_input)
        {
            SetLayoutPart(ref imgIcon, Resource.Id.imgIcon);
            SetLayoutPart(ref lblCaption, Resource.Id.lblCaption);
            SetLayoutPart(ref EditText, Resource.Id.etInput);
            SetLayoutPart(ref imgNoText, Resource.Id.imgNoText);

            lblCaption.Text = attrs.GetStringAttributeValue(context, Resource.Attribute.titleText, string.Empty);
            // This also runs for text set from code, including the assignment in the FieldModel
            // setter. A null Value counts as empty, so a model holding null and a field holding ""
            // are treated as equal, and the model keeps its null.
            EditText.TextChanged += (s, e) =>
            {
                UpdateNoTextImage();
                if (_FieldModel != null && (_FieldModel.Value ?? string.Empty) != EditText.Text)
                {
                    _FieldModel.Value = EditText.Text;
                }
            };
            // The editor action, such as Done on the soft keyboard, ends the model's edit; without
            // a model it does nothing.
            EditText.EditorAction += (s, e) =>
            {
                if (_FieldModel != null)
                {
                    _FieldModel.IsEditing = false;
                }
            };
            Clickable = true;
            // Sets the marker's initial state; with the default necessity of None it starts
            // hidden.
            UpdateNoTextImage();
        }

        /// <summary>
        /// The field's value follows the text both ways; editing it takes the focus, the editor's
        /// action ends the edit.
        /// </summary>
        public EditableFieldModel FieldModel
        {
            get { return _FieldModel; }
            // Unsubscribing from the previous model first keeps an old model from still pushing
            // its values into this row. Setting null leaves the current text in the field.
            set
            {
                if (_FieldModel != null)
                {
                    _FieldModel.PropertyChanged -= FieldModel_PropertyChanged;
                }
                _FieldModel = value;
                if (value != null)
                {
                    value.PropertyChanged += FieldModel_PropertyChanged;
                    // Loading the value raises TextChanged, which finds the two equal and writes
                    // nothing back.
                    EditText.Text = value.Value ?? string.Empty;
                }
            }
        }

        public string Caption
        {
            get { return lblCaption.Text; }
            set { lblCaption.Text = value; }
        }

        public int Image
        {
            get { return _Image; }
            set
            {
                _Image = value;
                imgIcon.SetImageResource(value);
            }
        }

        public int HasNoTextImage
        {
            get { return _HasNoTextImage; }
            set
            {
                _HasNoTextImage = value;
                UpdateNoTextImage();
            }
        }

        public FieldNecessity Necessity
        {
            get { return _Necessity; }
            set
            {
                _Necessity = value;
                UpdateNoTextImage();
            }
        }

        public InputTypes InputType
        {
            get { return EditText.InputType; }
            set { EditText.InputType = value; }
        }

        /// <summary>
        /// Replaces the field's filters with a length filter.
        /// </summary>
        public int MaxLength
        {
            get { return _MaxLength; }
            set
            {
                _MaxLength = value;
                // Any filter already on the field is dropped; for example, a value of 5 lets at
                // most five characters in.
                EditText.SetFilters(new IInputFilter[] { new InputFilterLengthFilter(value) });
            }
        }

        public override bool Enabled
        {
            get { return base.Enabled; }
            set
            {
                base.Enabled = value;

                // The base constructor sets Enabled before the layout is loaded.
                if (EditText != null)
                {
                    EditText.Enabled = value;
                }
            }
        }

        private void FieldModel_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Comparing first avoids writing back the text the field itself just produced, which
            // would raise TextChanged again.
            if (e.PropertyName == nameof(EditableFieldModel.Value) && EditText.Text != (_FieldModel.Value ?? string.Empty))
            {
                EditText.Text = _FieldModel.Value ?? string.Empty;
            }
            else if (e.PropertyName == nameof(EditableFieldModel.IsEditing) && _FieldModel.IsEditing)
            {
                // Only a change to true acts here; IsEditing turning false does not clear the
                // focus.
                EditText.RequestFocus();
            }
        }

        private void UpdateNoTextImage()
        {
            imgNoText.SetImageResource(_HasNoTextImage);
            // Any necessity other than None marks an empty field. Required with "" shows the
            // marker, Required with "AB" hides it, and None hides it whatever the text. Gone
            // rather than Invisible also frees the marker's space.
            imgNoText.Visibility = _Necessity != FieldNecessity.None && string.IsNullOrEmpty(EditText.Text) ? ViewStates.Visible : ViewStates.Gone;
        }
    }
}
