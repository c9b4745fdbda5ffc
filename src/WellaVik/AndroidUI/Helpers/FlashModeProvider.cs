/*
 * Lists the flash modes offered in flash settings, each pairing a localized label with a FlashMode
 * value. Photo use gets Off, On, Auto and Torch, in that order; otherwise only Off and Torch are
 * offered. A fresh list is built on each call, so callers may change it freely.
 */
using System.Collections.Generic;
using Android.OS;
using WellaVik.Business.DataAccess.Entities.Enums;
using WellaVik.Common.Constants;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.ViewModels.Main.Settings;

namespace WellaVik.AndroidUI.Helpers
{
    public class FlashModeProvider : IFlashModeProvider
    {
        public List<FlashAndLightViewModel.FlashModeInfo> GetFlashModes(bool isPhotoRelated)
        {
            var items = new List<FlashAndLightViewModel.FlashModeInfo>();

            if (isPhotoRelated)
            {
                items.Add(new FlashAndLightViewModel.FlashModeInfo(CmMessages.Camera.FlashMode.Off, FlashMode.Off));
                items.Add(new FlashAndLightViewModel.FlashModeInfo(CmMessages.Camera.FlashMode.On, FlashMode.On));
                items.Add(new FlashAndLightViewModel.FlashModeInfo(CmMessages.Camera.FlashMode.Auto, FlashMode.Auto));
                items.Add(new FlashAndLightViewModel.FlashModeInfo(CmMessages.Camera.FlashMode.Torch, FlashMode.Torch));
            }
            else
            {
                // Without photo use, On and Auto are left out, while Off stays first in both
                // lists.
                items.Add(new FlashAndLightViewModel.FlashModeInfo(CmMessages.Camera.FlashMode.Off, FlashMode.Off));
                items.Add(new FlashAndLightViewModel.FlashModeInfo(CmMessages.Camera.FlashMode.Torch, FlashMode.Torch));
            }

            return items;
        }
    }
}
