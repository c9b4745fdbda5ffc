/*
 * Shows a list row that acts as a tappable add button, with a caption, an icon and a hint label.
 * The constructor binds the layout parts and Dispose releases them before the base disposes. Setup
 * fills the text, stores the click handler and the icon pair. The touch override swaps the icon
 * and caption colour while pressed, and fires the handler when the finger lifts within the row's
 * height.
 */
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using WellaVik.AndroidUI.Views.Base;
using WellaVik.Common.Helpers;
using WellaVik.UiController.ViewModels.Inspection.UploadNotifications.DataModel;
using System;


namespace WellaVik.AndroidUI.Views.History
{
	public class AddCommentButtonTemplate : ItemTemplateBaseSwipableOld<ContactModel>
	{
		/// <summary>
		/// Called only on an Up inside the row; when it is null, a release just resets the visuals.
		/// </summary>
		private EventHandler _OnClickAction;

		global::Android.Widget.LinearLayout rlContainer;
		public global::Android.Views.View rlRoot;
		ImageView imgAdd;
		TextView lblCaption;
		TextView lblHint;

		/// <summary>
		/// Both icon ids default to the same drawable, so the press shows no icon change unless
		/// Setup gets a distinct pressed id.
		/// </summary>
		int pressedIcon;
		int unpressedIcon;

		public AddCommentButtonTemplate(Context context, IAttributeSet attrs) : base(context, attrs, Resource.Layout.AddCommentButtonTemplate)
		{
			SetLayoutPart(ref rlRoot, Resource.Id.rlRoot);
			SetLayoutPart(ref rlContainer, Resource.Id.rlContainer);
			SetLayoutPart(ref imgAdd, Resource.Id.imgAdd);
			SetLayoutPart(ref lblCaption, Resource.Id.lblCaption);
			SetLayoutPart(ref lblHint, Resource.Id.lblHint);
		}

		protected override void Dispose(bool disposing)
		{
			DestroyLayoutPart(ref rlRoot);
			DestroyLayoutPart(ref rlContainer);
			DestroyLayoutPart(ref imgAdd);
			DestroyLayoutPart(ref lblCaption);
			DestroyLayoutPart(ref lblHint);

			base.Dispose(disposing);
		}

		public void Setup(string caption, string hint, EventHandler onClickAction, int iconResourceId = Resource.Drawable.icon_add, int iconPressedResourceId = Resource.Drawable.icon_add)
		{
			lblCaption.Text = caption;
			lblHint.Text = hint;

			// The hint is hidden whatever text is passed.
			lblHint.Visibility = ViewStates.Gone;

			_OnClickAction = onClickAction;

			unpressedIcon = iconResourceId;
			pressedIcon = iconPressedResourceId;
			imgAdd.SetImageResource(unpressedIcon);
		}

		public override bool OnTouchEvent(MotionEvent e)
		{
			// Only the vertical position is tested, so sliding sideways off the row keeps it
			// pressed.
			var yPos = e.GetY();

			switch (e.ActionMasked)
			{
				case MotionEventActions.Move:
					if (yPos < 0 || yPos > this.MeasuredHeight)
						goto case MotionEventActions.Cancel;
					return base.OnTouchEvent(e);

				// Returning true claims the gesture, so later Move and Up events come to this
				// view.
				case MotionEventActions.Down:
					rlRoot.Pressed = true;
					imgAdd.SetImageResource(pressedIcon);
					lblCaption.SetTextColor(this.Resources.GetColor(Resource.Color.reallyDarkGray));
					return true;

				case MotionEventActions.Up:
					// A release above 0 or below MeasuredHeight resets the look without calling
					// the handler.
					if (yPos < 0 || yPos > this.MeasuredHeight)
						goto case MotionEventActions.Cancel;
					LogHelper.LogUserActivityExtended($"OnClickAction != null: {_OnClickAction != null}");
					rlRoot.Pressed = false;
					imgAdd.SetImageResource(unpressedIcon);
					lblCaption.SetTextColor(this.Resources.GetColor(Resource.Color.cmDarkBlue));

					if (_OnClickAction != null)
						_OnClickAction(this, System.EventArgs.Empty);

					return true;

				case MotionEventActions.Cancel:
					rlRoot.Pressed = false;
					imgAdd.SetImageResource(unpressedIcon);
					lblCaption.SetTextColor(this.Resources.GetColor(Resource.Color.cmDarkBlue));
					return true;
			}

			return base.OnTouchEvent(e);
		}

    }
}
