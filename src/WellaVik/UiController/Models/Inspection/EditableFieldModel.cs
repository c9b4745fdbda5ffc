using System;
using WellaVik.UiController.Models.Base;

namespace WellaVik.UiController.Models.Inspection
{
	/// <summary>
	/// One text field of the reception form as its input control binds it: the value and whether it
	/// is being edited; ending the edit raises EditFinished.
	/// </summary>
	public class EditableFieldModel : ModelBase
	{
		private string _Value;
		private bool _IsEditing;

		public event EventHandler EditFinished;

		public string Value
		{
			get { return _Value; }
			set
			{
				if (_Value == value)
					return;

				_Value = value;
				OnPropertyChanged(nameof(Value));
			}
		}

		public bool IsEditing
		{
			get { return _IsEditing; }
			set
			{
				if (_IsEditing == value)
					return;

				_IsEditing = value;
				OnPropertyChanged(nameof(IsEditing));
				if (!value)
					EditFinished?.Invoke(this, EventArgs.Empty);
			}
		}
	}
}
