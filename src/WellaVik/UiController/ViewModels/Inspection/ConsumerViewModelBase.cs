/*
 * Base view model for screens that edit a customer's first and last name, email, mobile and
 * landline, with change tracking. Each field setter treats null and empty as the same value,
 * raises notifications for the field and its IsXSet flag, and marks the model dirty. IsDirty in
 * turn drives IsSaveButtonEnabled. OnShow loads data through LoadDataImplement only when there are
 * no unsaved edits. The screen-state methods snapshot the fields plus the dirty flag so edits
 * survive a save and restore.
 */
using System.Runtime.Serialization;
using WellaVik.Business.Logic.Other;
using WellaVik.Common.Helpers;
using WellaVik.Common.Interfaces;
using WellaVik.Common.Ioc;
using WellaVik.Infrastructure.Messaging;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.Models.Base;
using WellaVik.UiController.ViewModels.Inspection.Reception;

namespace WellaVik.UiController.ViewModels.Inspection
{
	public class ConsumerViewModelBase : ViewModelBase, IHaveIsDirty
	{
		protected bool _IsDirty;
		protected IMessageBus _Bus;

		public ConsumerViewModelBase(
			IView screen,
			IBackgroundThreadRunner backgroundThreadRunner,
			IMessageBus bus
		) : base(screen, backgroundThreadRunner)
		{
			
			Contract.Requires.NotNull(bus, nameof(bus));
			_Bus = bus;
			// Resolved from the IoC container rather than passed in; the protected setter lets
			// derived classes replace it.
			CustomerVehicleSearchViewModel = IocHelper.Get<CustomerVehicleSearchViewModel>();
		}

		public CustomerVehicleSearchViewModel CustomerVehicleSearchViewModel { get; protected set; }

		public bool IsDirty
		{
			get => _IsDirty;
			protected set
			{
				if (_IsDirty == value)
				{
					return;
				}
				_IsDirty = value;

				OnPropertyChanged("IsDirty");
				// IsSaveButtonEnabled depends on IsDirty, so it is raised alongside it.
				OnPropertyChanged("IsSaveButtonEnabled");
			}
		}

		/// <summary>
		/// Overriding this to return true keeps the save button disabled even when IsDirty is set.
		/// </summary>
		public virtual bool IsReadonly => false;

		public bool IsSaveButtonEnabled => !IsReadonly && IsDirty;

		#region Properties

		public string FirstName
		{
			get => _FirstName;
			set
			{
				// Null and empty count as equal, so a change such as null to "" raises no
				// notifications and does not mark the model dirty.
				if (string.IsNullOrEmpty(_FirstName) && string.IsNullOrEmpty(value) || _FirstName == value)
				{
					return;
				}

				_FirstName = value;
				OnPropertyChanged("FirstName");
				OnPropertyChanged("IsFirstNameSet");
				IsDirty = true;
			}
		}
		private string _FirstName;

		public string LastName
		{
			get => _LastName;
			set
			{
				if (string.IsNullOrEmpty(_LastName) && string.IsNullOrEmpty(value) || _LastName == value)
				{
					return;
				}

				_LastName = value;
				OnPropertyChanged("LastName");
				OnPropertyChanged("IsLastNameSet");
				IsDirty = true;
			}
		}
		private string _LastName;

		public string Email
		{
			get => _Email;
			set
			{
				if (string.IsNullOrEmpty(_Email) && string.IsNullOrEmpty(value) || _Email == value)
				{
					return;
				}

				_Email = value;
				OnPropertyChanged("Email");
				OnPropertyChanged("IsEmailSet");
				IsDirty = true;
			}
		}
		private string _Email;

		public string Mobile
		{
			get => _Phone;
			set
			{
				if (string.IsNullOrEmpty(_Phone) && string.IsNullOrEmpty(value) || _Phone == value)
				{
					return;
				}

				_Phone = value;
				OnPropertyChanged("Mobile");
				OnPropertyChanged("IsPhoneSet");
				IsDirty = true;
				OnMobileChanged();
			}
		}
		private string _Phone;

		/// <summary>
		/// Called from the Mobile setter only after a real change, once IsDirty is already set; it
		/// does nothing by default.
		/// </summary>
		protected virtual void OnMobileChanged()
		{
		}

		public string Landline
		{
			get => _Landline;
			set
			{
				if (string.IsNullOrEmpty(_Landline) && string.IsNullOrEmpty(value) || _Landline == value)
				{
					return;
				}

				_Landline = value;
				OnPropertyChanged("Landline");
				OnPropertyChanged("IsLandlineSet");
				IsDirty = true;
			}
		}
		private string _Landline;

		public bool IsFirstNameSet => !string.IsNullOrEmpty(FirstName);

		public bool IsLastNameSet => !string.IsNullOrEmpty(LastName);

		public bool IsEmailSet => !string.IsNullOrEmpty(Email);

		public bool IsPhoneSet => !string.IsNullOrEmpty(Mobile);

		public bool IsLandlineSet => !string.IsNullOrEmpty(Landline);

		/// <summary>
		/// The required flags are read from ReceptionSettingsLogic on every get, not cached.
		/// </summary>
		public bool IsNameRequired => ReceptionSettingsLogic.Instance.IsNameRequired;

		public bool IsLastNameRequired => ReceptionSettingsLogic.Instance.IsLastNameRequired;

		public bool IsEmailRequired => ReceptionSettingsLogic.Instance.IsEmailRequired;

		public bool IsMobileRequired => ReceptionSettingsLogic.Instance.IsMobileRequired;

		#endregion

		public override void OnShow()
		{
			base.OnShow();
			try
			{
				// Notifications are suppressed during loading and turned back on in finally, even
				// if loading throws.
				SupressPropertyChangedNotifications = true;
				// Unsaved edits, such as ones restored from saved state, are kept rather than reloaded.
				if (!IsDirty)
					LoadDataImplement();
			}
			finally
			{
				SupressPropertyChangedNotifications = false;
			}
		}

		public override void OnSaveScreenState(IModelStateInterop stateInterop)
		{
			base.OnSaveScreenState(stateInterop);

			var state = new ScreenState();
			state.FirstName = FirstName;
			state.LastName = LastName;
			state.Email = Email;
			state.Phone = Mobile;
			state.Landline = Landline;
			// The dirty flag is saved with the fields so that a restored screen keeps its unsaved
			// state.
			state.IsDirty = IsDirty;
			stateInterop.SaveState(state);
		}

		public override void OnRestoreSavedState(IModelStateInterop stateInterop)
		{
			base.OnRestoreSavedState(stateInterop);

			var state = stateInterop.ReadSavedState<ScreenState>();
			if (state != null)
			{
				FirstName = state.FirstName;
				LastName = state.LastName;
				Email = state.Email;
				Mobile = state.Phone;
				Landline = state.Landline;
				// Must come last. The field setters above set IsDirty whenever a value differs,
				// for example restoring FirstName "Ann" onto an empty field. This line then puts
				// back the saved flag, which may be false.
				IsDirty = state.IsDirty;
			}
		}

		[DataContract]
		private class ScreenState
		{
			/// <summary>
			/// Mobile is stored under Phone and read back into Mobile on restore.
			/// </summary>
			[DataMember]
			public string FirstName { get; set; }

			[DataMember]
			public string LastName { get; set; }

			[DataMember]
			public string Email { get; set; }

			[DataMember]
			public string Phone { get; set; }

			[DataMember]
			public string Landline { get; set; }

			[DataMember]
			public bool IsDirty { get; set; }
		}

		public virtual void Save()
		{
		}

		protected virtual void LoadDataImplement()
		{
		}
	}
}
