/*
 * Edits the comments of one inspection item. OnShow loads the item and its stored comments in one
 * database operation before the base class builds the list. Save gathers the chosen comments from
 * each model's OnApply and compares them by text with the stored ones. It logs how many were added
 * and, if anything changed, bulk-updates on a background thread before closing the view on the UI
 * thread.
 */
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.Design.Serialization;
using System.Runtime.Serialization;
using WellaVik.UiController.ViewModels.Inspection.Comments;
using OrmTest;
using WellaVik.Common.Helpers;
using WellaVik.UiController.Models.Base;
using WellaVik.Business.Logic;

namespace WellaVik.UiController.Models.Inspection
{
	public class InspectionItemBlankableCommentsViewModel : BlankableCommentsViewModelBase
	{
		public InspectionItemBlankableCommentsViewModel(ConstructorArg arg) : base(arg.IsReadonly)
		{
			_Arg = arg;
		}

		ConstructorArg _Arg;

		//Data
		private InspectionItem _InspectionItem;
		private IList<InspectionItemComment> _Comments;

		public override void OnShow()
		{
			// Loading must come before base.OnShow, because the base calls GetSelectedComments,
			// which reads _Comments.
			LoadDataImplement();

			base.OnShow();
		}

		public override void Save()
		{
			if (IsReadonly)
			{
				View?.Close(false);
				return;
			}

			// If nothing was loaded, Save returns without closing the view.
			if (_Comments == null || _InspectionItem == null)
				return;

			var comments = new List<CommentBase>();
			foreach (var commentModel in Comments)
				commentModel.OnApply(comments);

			#region Commit Comments
			// Matching uses Text only. For example, stored "Worn" against collected "Worn" and
			// "Loose" adds "Loose" and removes nothing.
			var commentsToAdd = comments.Where(x => !_Comments.Any(y => y.Text == x.Text)).ToList();
			var commentsToRemove = _Comments.Where(x => !comments.Any(y => y.Text == x.Text)).ToList();

			// Comments with a ServerTemplateId are counted as frequent, and those without one as
			// custom.
			var numFrequentAdded = commentsToAdd.Where(x => x.ServerTemplateId.HasValue).ToList().Count;
			if (numFrequentAdded > 0)
			{
				LogHelper.Info("Added Frequent Comments", "Count", numFrequentAdded.ToString());
			}
			var numCustomAdded = commentsToAdd.Where(x => !x.ServerTemplateId.HasValue).ToList().Count;
			if (numCustomAdded > 0)
			{
				LogHelper.Info("Added Custom Comments", "Count", numCustomAdded.ToString());
			}

			// When not dirty, the computed lists are discarded and the view just closes.
			if (IsDirty)
			{
				Result = new DefaultViewModelResult() { HasChanges = true };
				RunOnBackgroundThread(() =>
				{
					InspectionItemCommentLogic.BulkUpdate(_InspectionItem, commentsToAdd, commentsToRemove);
					RunOnUiThread(() => { View?.Close(false); }, "Save");
				}, "Save");
			}
			else
			{
				View?.Close(false);
			}
			#endregion
		}

		protected override IList<CommentBase> GetSelectedComments()
		{
			return _Comments
				.Select(x => (CommentBase)x)
				.ToList();
		}

		protected override IList<IFillInBlankCommentTemplate> GetBlankableCommentList()
		{
			// Without an item, no templates are offered. Otherwise templates are looked up by the
			// item's InspectionTypeId.
			if (_InspectionItem == null)
				return new List<IFillInBlankCommentTemplate>();
			return FillInBlankCommentTemplateLogic
				.GetByInspectionItemTypeId(_InspectionItem.InspectionTypeId)
				.Cast<IFillInBlankCommentTemplate>()
				.ToList();
		}

		private void LoadDataImplement()
		{
			// LoadingData carries the results out of the lambda passed to RunDbOperation.
			var res = new LoadingData();
			DbContext.RunDbOperation(() =>
			{
				res.InspectionItem = InspectionItemLogic.GetById(_Arg.InspectionItemId);
				res.Comments = InspectionItemCommentLogic.GetByInspectionItemId(_Arg.InspectionItemId);
			});

			_InspectionItem = res.InspectionItem;
			_Comments = res.Comments;
		}

		private class LoadingData
		{
			public InspectionItem InspectionItem { get; internal set; }
			public IList<InspectionItemComment> Comments { get; internal set; }
		}

		[DataContract]
		public class ConstructorArg
		{
			[DataMember]
			public int InspectionItemId { get; set; }
			[DataMember]
			public bool IsReadonly { get; set; }
		}
	}
}
