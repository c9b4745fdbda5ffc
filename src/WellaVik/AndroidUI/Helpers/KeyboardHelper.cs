/*
 * Chains the visible, enabled CmEditText fields under a layout so the keyboard's action key moves
 * focus from one field to the next and closes the keyboard on the last. Each field gets a fresh
 * view id so that NextFocusForwardId can point to it. Below API 17 the id is found by a manual
 * search.
 */
using Android.OS;
using Android.Views;
using App3.Helpers;
using WellaVik.Android.Common.Controls.Other;
using System.Collections.Generic;
using System.Linq;
using System;

namespace WellaVik.AndroidUI.Helpers
{
    public static class KeyboardHelper
    {
        public static void Wireup(ViewGroup root)
        {
            //all textual edit controls should be descendant of CmEditText
            var textEdits = root.GetDescendants(x => x.Enabled && x.Visibility == ViewStates.Visible).OfType<CmEditText>().ToList();
            CmEditText first = null;
            var usedIdList = Build.VERSION.SdkInt < BuildVersionCodes.JellyBeanMr1 ? root.GetDescendants().Select(x => x.Id).ToList() : null;
            foreach (var textEdit in textEdits)
            {
                textEdit.ImeOptions = global::Android.Views.InputMethods.ImeAction.Next;
                // The id is reassigned before linking, so the previous field points to this
                // field's new id.
                textEdit.Id = GenerateNewViewId(usedIdList);
                if (first != null)
                {
                    first.NextFocusForwardId = textEdit.Id;
                }

                textEdit.CloseKeyboardOnEnterKey = false;
                // After the loop, first holds the last field in traversal order, which gets Done.
                first = textEdit;
            }

            if (first == null)
            {
                return;
            }

            first.ImeOptions = global::Android.Views.InputMethods.ImeAction.Done;
            first.CloseKeyboardOnEnterKey = true;
        }

        private static int GenerateNewViewId(IList<int> usedIdList)
        {
            if (Build.VERSION.SdkInt < BuildVersionCodes.JellyBeanMr1)
            {
                //the old system has limit on view-id counter. https://stackoverflow.com/questions/8387951/how-does-view-generateviewid-work 
                var viewId = 16773121;
                // Counts up from the fixed start until it finds an id not already used under the
                // root, then records it so later calls skip it.
                while (usedIdList.Contains(viewId))
                {
                    viewId++;
                }
                usedIdList.Add(viewId);
                return viewId;
            }

            return View.GenerateViewId();
        }

    }
}
