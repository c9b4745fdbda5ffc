/*
 * Holds an optional date, opens a native date dialog when the base class calls ShowPicker, and
 * shows the chosen date as formatted text. Picking a date assigns SelectedDate, which refreshes
 * the shown text via ApplyValue, then raises SelectedDateChanged.
 */
using System;
using Android.App;
using Android.Content;
using Android.Util;

namespace WellaVik.AndroidUI.Controls
{
    public class CmDatePicker : CmPickerBase
    {
        DateTime? _selectedDate = null;

        public string DateFormat { get; set; } = "d MMMM yyyy";

        public CmDatePicker(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        public event EventHandler SelectedDateChanged;

        public DateTime? SelectedDate
        {
            get { return _selectedDate; }
            // Refreshes and raises the event on every assignment, even when the same value is
            // assigned again.
            set
            {
                _selectedDate = value;
                OnSelectedDateChanged();
            }
        }

        protected virtual void OnSelectedDateChanged()
        {
            ApplyValue();
            SelectedDateChanged?.Invoke(this, System.EventArgs.Empty);
        }

        protected override bool HasValue => SelectedDate != null;

        void DatePickerPopup_Picked(object sender, DatePickerDialog.DateSetEventArgs e)
        {
            SelectedDate = e.Date;
        }

        protected override string GetFormattedValue()
        {
            // A null date gives an empty string, so an unset picker shows no text.
            return (SelectedDate?.ToString(DateFormat)) ?? string.Empty;
        }

        protected override void ShowPicker()
        {
            // With no date yet, the dialog opens on today.
            var pickedDate = SelectedDate ?? DateTime.Today;

            var datePickerPopup = new DatePickerDialog(
                                  Context,
                                  5,
                                  DatePickerPopup_Picked,
                                  pickedDate.Year,
                                  pickedDate.Month - 1,
				                  pickedDate.Day
            );

            // Blocks dates before today; MinDate takes Unix milliseconds.
            datePickerPopup.DatePicker.MinDate = new DateTimeOffset(DateTime.Today).ToUnixTimeMilliseconds();
            datePickerPopup.Show();
        }
    }
}
