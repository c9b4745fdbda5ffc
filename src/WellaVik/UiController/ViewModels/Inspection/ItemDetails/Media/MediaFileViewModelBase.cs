/*
 * Base view model for a screen that shows one media file: the id arrives in a ConstructorArg,
 * OnShow looks the file up through MediaFileLogic, and the screen-state hooks persist that id
 * across a save and restore. _Arg is shared by all three paths. OnSaveScreenState writes the
 * current id back into it, and OnRestoreSavedState fills it only while it is still 0. Restore must
 * therefore run before OnShow for the restored file to be loaded.
 */
using WellaVik.Business;
using WellaVik.Common.Helpers;
using WellaVik.UiController.Models.Base;
using OrmTest;
using System.Runtime.Serialization;

#region using

using System;
using System.Linq.Expressions;
using System;
using WellaVik.Common;
using WellaVik.UiController.Interfaces;
using WellaVik.UiController.ViewModels.Inspection.ItemDetails.Media;
using WellaVik.UiController.Models.Base;
using OrmTest;
using WellaVik.Common.Constants;

#endregion

namespace WellaVik.UiController.ViewModels.Inspection.ItemDetails.Media
{
	public abstract class MediaFileViewModelBase : ViewModelBase
	{
		/// <summary>
		/// Marked as a data contract so its values can be serialized; a MediaFileId of 0 means
		/// there is no file to load.
		/// </summary>
		[DataContract]
		public class ConstructorArg
		{
			[DataMember]
			public int InspectionItemId { get; set; }
			[DataMember]
			public int MediaFileId { get; set; }
			[DataMember]
			public int Index { get; set; }
			[DataMember]
			public bool IsReadonly { get; set; }
			[DataMember]
			public bool IsNew { get; set; }
			[DataMember]
			public bool GoToInspectionTabOnClose { get; set; }
		}
		[DataContract]
		class ScreenState
		{
			[DataMember]
			public int MediaFileId { get; set; }
		}
		protected ConstructorArg _Arg;
		OrmTest.MediaFile _MediaFile;
		protected MediaFileViewModelBase(ConstructorArg arg) : base(null, null)
		{
			_Arg = arg;
		}

		/// <summary>
		/// Setting a different file also raises FilePath, because that value is derived from
		/// MediaFile.
		/// </summary>
		protected OrmTest.MediaFile MediaFile { get { return _MediaFile; } set { if (_MediaFile == value) return; _MediaFile = value; OnPropertyChanged("MediaFile"); OnPropertyChanged("FilePath"); } }
		public bool HasMediaFile { get { return MediaFile != null; } }
		/// <summary>
		/// True only when a file is loaded and its status is ServerOnly or Error.
		/// </summary>
		public bool IsDeletedOrServerOnly { get { return MediaFile != null && MediaFile.Status.In(MediaFileStatus.ServerOnly, MediaFileStatus.Error); } }
		public bool IsReadonly { get { return _Arg.IsReadonly; } }
		public bool IsNew { get { return _Arg.IsNew; } }
		public string FilePath { get { return MediaFileHelpers.GetFullFilePath(MediaFile); } }
		protected int Index { get { return _Arg.Index; } }
        public bool GoToInspectionTabOnClose { get { return _Arg.GoToInspectionTabOnClose; } }

		public override void OnShow()
		{
			base.OnShow();
			// An id of 0 leaves MediaFile null and skips the query.
			this.MediaFile = _Arg.MediaFileId == 0 ? null : MediaFileLogic.GetById(_Arg.MediaFileId);
		}

		public override void OnSaveScreenState(IModelStateInterop stateInterop)
		{
			base.OnSaveScreenState(stateInterop);
			if (this.MediaFile != null)
			{
				var ss = new ScreenState();
				ss.MediaFileId = this.MediaFile.Id;
				// Also copied into _Arg, so a later OnShow on this same instance reloads the
				// current file.
				_Arg.MediaFileId = this.MediaFile.Id;
				stateInterop.SaveState(ss);
			}
		}
		public override void OnRestoreSavedState(IModelStateInterop stateInterop)
		{
			base.OnRestoreSavedState(stateInterop);
			// A nonzero id from the constructor takes precedence over any saved state.
			if (_Arg.MediaFileId == 0)
			{
				var ss = stateInterop.ReadSavedState<ScreenState>();
				if (ss != null)
				{
					_Arg.MediaFileId = ss.MediaFileId;
				}
			}
		}
	}
}
