/*
 * Turns failed mobile API results into UI reactions shared by the authentication screens. A null
 * result or a no-connection error shows an offline dialog. An invalid repair shop leaves the
 * current account and raises InvalidRepairShopResponseReceived. Inactive, pending and declined
 * device codes go to their own handlers. Subclasses call OnErrorResponse after a request fails,
 * and any other error code passes through with no reaction.
 */
using WellaVik.Business;
using WellaVik.Business.Logic;
using WellaVik.Common.Constants;
using WellaVik.Common.Ioc;
using WellaVik.UiController.Models.Base;
using RepairLibrary.DataContract.API.Mobile.New;
using System;
using OrmTest;

namespace WellaVik.UiController.ViewModels.Main.LogOut.Base
{
	public abstract class AuthenticationViewModelBase : ViewModelBase
	{
		protected AuthenticationViewModelBase() : base()
		{
		}

		public event EventHandler InvalidRepairShopResponseReceived;
		
		/// <summary> Manage common response cases (Repair shop invalid, device error etc.) </summary>
		protected virtual void OnErrorResponse(MobileApiResult result)
		{
			// Null is checked first so the later ErrorCode reads cannot throw. A missing result is
			// treated the same as having no connection.
			if (result == null || result.ErrorCode == MobileApiErrorCode.NoInternetConnection)
			{
				IocHelper.Get<IDialogInterop>().ShowDialog(View, CmMessages.RequestAuthentication.HeaderDeviceOffine,
				                           CmMessages.RequestAuthentication.BodyDeviceOffine, null,
				                           "OK");
				return;
			}

			if (result.ErrorCode == MobileApiErrorCode.RepairShopIsInvalid)
			{
				OnInvalidRepairShop(result);
				return;
			}
			
			if (result.ErrorCode == MobileApiErrorCode.MobileDeviceIsInactive)
			{
				OnInactiveMobileDeviceResponse(result);
				return;
			}
			
			if (result.ErrorCode == MobileApiErrorCode.MobileDeviceIsPending)
			{
				OnPendingMobileDeviceResponse(result);
				return;
			}
			
			if (result.ErrorCode == MobileApiErrorCode.MobileDeviceIsDeclined)
			{
				OnDeclinedMobileDeviceResponse(result);
				return;
			}
		}
		
		protected void OnDeclinedMobileDeviceResponse(MobileApiResult result)
		{
		}

		protected void OnPendingMobileDeviceResponse(MobileApiResult result)
		{
		}

		protected void OnInactiveMobileDeviceResponse(MobileApiResult result)
		{
		}

		protected virtual void OnInvalidRepairShop(MobileApiResult result)
		{
			// The account is left before subscribers are notified, so their handlers already run
			// against the cleared account state.
			UserLogic.LeaveCurrentAccount();

			// The delegate is copied to a local so an unsubscribe between the null check and the
			// call cannot make the invocation hit null.
			var tmp = InvalidRepairShopResponseReceived;
			if (tmp != null)
				tmp(this, EventArgs.Empty);
		}
	}
}
