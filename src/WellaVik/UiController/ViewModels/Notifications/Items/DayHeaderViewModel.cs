/*
 * A date header row placed among notification items. Its caption is recomputed from the date each
 * time the base reports a new date, and is worded relative to today.
 */
using WellaVik.Common.Interfaces;
using WellaVik.DataContract.WebApi.RealTimeNotifications.Enums;
using WellaVik.UI.UiController.Helpers;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.ViewModels.Base.New;

namespace WellaVik.UiController.ViewModels.Notifications.Items
{
	public class DayHeaderViewModel : ItemViewModelBase<DateTime>, INotificationItemViewModel
	{
		private string _caption;
		public DayHeaderViewModel(DateTime dto, bool logConstructor = false) : base(dto, logConstructor)
		{
		}

		#region properties
		public DateTime Date => Dto;
		public string Caption
		{
			get => _caption;
			private set => SetProperty(ref _caption, value);
		}

		protected override void OnDtoChanged(DateTime dto)
		{
			// Only the date part is passed, so the time of day never changes the header. Today's
			// date is read at this moment, so the caption reflects the day this method ran.
			this.Caption = PropertyFormattingHelper.GetDateHeader(dto.Date, DateTime.Today);
			base.OnDtoChanged(dto);
		}
		#endregion
	}
}
