/*
 * Edits the additional notes of one inspection. It uses the base flow on the inspection and its
 * AdditionalNote list. Mileage and LicencePlate templates get their own models, which read from
 * the inspection when created (OnLoad) and write back into it on Save. The other models produce
 * CommentBase entries that are compared by text with the stored notes. Save records a result when
 * dirty, saves the inspection if any note model wrote to it, bulk-updates the notes synchronously,
 * and closes the view.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Design.Serialization;
using System.Runtime.Serialization;
using WellaVik.UiController.ViewModels.Inspection.Comments;
using OrmTest;
using WellaVik.Common.Helpers;
using WellaVik.UiController.Models.Base;
using WellaVik.Business.Logic;
using WellaVik.Common;

namespace WellaVik.UiController.Models.Inspection
{
	public class InspectionOtherNotesViewModel : BlankableCommentsViewModelBase
	{
		public InspectionOtherNotesViewModel(ConstructorArg arg) : base(arg.IsReadonly)
		{
			_Arg = arg;
		}

		ConstructorArg _Arg;


		private OrmTest.Inspection _Inspection;
		private IList<AdditionalNote> _AdditionalNotes;

		public override void OnShow()
		{
			LoadDataImplement();

			base.OnShow();
		}

		public override void Save()
		{
			if (IsReadonly)
			{
				View.Close(false);
				return;
			}

			var comments = new List<CommentBase>();
			bool isInspectionDirty = false;
			foreach (var commentModel in Comments)
			{
				// Any IAdditionalNotesComment model marks the inspection for saving, whether or
				// not its value changed. Its data goes into _Inspection instead of the comments
				// list.
				if (commentModel is IAdditionalNotesComment additionalNote)
				{
					isInspectionDirty = true;
					additionalNote.OnApply(_Inspection);
				}
				else
				{
					commentModel.OnApply(comments);
				}
			}

			#region Commit Comments
			var commentsToAdd = comments.Where(x => !_AdditionalNotes.Any(y => y.Text == x.Text)).ToList();
			var commentsToRemove = _AdditionalNotes.Where(x => !comments.Any(y => y.Text == x.Text)).ToList();

			// Result is set only when dirty, but the bulk update below runs on every non-read-only
			// Save.
			if (IsDirty)
				Result = new ViewModelResult() { HasChanges = true };

			if (isInspectionDirty)
				InspectionLogic.Save(_Inspection);

			// Runs on the calling thread, even when both lists are empty.
			AdditionalNotesLogic.BulkUpdate(_Arg.InspectionId, commentsToAdd, commentsToRemove);

			View.Close(false);
			#endregion
		}

		protected override IList<CommentBase> GetSelectedComments()
		{
			return _AdditionalNotes
				.Select(x => (CommentBase)x)
				.ToList();
		}

		protected override IList<IFillInBlankCommentTemplate> GetBlankableCommentList()
		{
			return FillInBlankOtherNoteTemplateLogic
				.GetAll()
				.Cast<IFillInBlankCommentTemplate>()
				.ToList();
		}

		protected override InspectionItemCommentModel CreateModelForBlankableComment(IFillInBlankCommentTemplate comment)
		{
			InspectionItemCommentModel result = null;

			// A direct cast, so each template must be a FillInBlankOtherNoteTemplate, which
			// GetBlankableCommentList supplies.
			FillInBlankOtherNoteTemplate otherNoteTemplate = (FillInBlankOtherNoteTemplate)comment;

			if (otherNoteTemplate.Type == FillInBlankOtherNoteTemplateType.Mileage)
			{
				result = new MileageCommentModel(otherNoteTemplate, true, false);
				result.PropertyChanged += OnCommentModelPropertyChanged;
			}
			else if (otherNoteTemplate.Type == FillInBlankOtherNoteTemplateType.LicencePlate)
			{
				result = new PlatesCommentModel(otherNoteTemplate, true, false);
				result.PropertyChanged += OnCommentModelPropertyChanged;
			}
			else
			{
				result = base.CreateModelForBlankableComment(comment);
			}

			// OnLoad needs _Inspection, which LoadDataImplement sets before base.OnShow creates
			// these models.
			if (result is IAdditionalNotesComment additionalNote)
				additionalNote.OnLoad(_Inspection);

			return result;
		}

		private void LoadDataImplement()
		{
			var res = new LoadingData();
			DbContext.RunDbOperation(() =>
			{
				res.Inspection = InspectionLogic.GetById(_Arg.InspectionId);
				// The read-only flag is passed on, so what is loaded can differ between the two
				// modes.
				res.AdditionalNotes = AdditionalNotesLogic.GetForInspection(res.Inspection, _Arg.IsReadonly);
			});

			_Inspection = res.Inspection;
			_AdditionalNotes = res.AdditionalNotes;
		}

		/// <summary>
		/// Hides an inherited member of the same name. Save assigns an instance of this type to
		/// Result.
		/// </summary>
		[DataContract]
		new public class ViewModelResult : DefaultViewModelResult
		{
		}

		private class LoadingData
		{
			public OrmTest.Inspection Inspection { get; internal set; }
			public IList<AdditionalNote> AdditionalNotes { get; internal set; }
		}

		[DataContract]
		public class ConstructorArg
		{
			[DataMember]
			public int InspectionId { get; set; }
			[DataMember]
			public bool IsReadonly { get; set; }
		}
	}
}
