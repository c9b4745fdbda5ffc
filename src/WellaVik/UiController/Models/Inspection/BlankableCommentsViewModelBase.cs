/*
 * Builds and maintains the editable list of comments behind a comment screen, merging stored
 * comments with models made from templates. OnShow calls InitCommentsList, which asks the subclass
 * for the stored comments (GetSelectedComments) and, when editable, for the templates
 * (GetBlankableCommentList). It places the stored comments first and the template models after
 * them. Editable models report through PropertyChanged to OnCommentModelPropertyChanged, which
 * sets IsDirty. AddNewComment puts typed text at the top of the list. Subclasses read Comments and
 * IsDirty in their Save override.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.ComponentModel.Design.Serialization;
using System.Collections.ObjectModel;
using WellaVik.UiController.ViewModels.Inspection.Comments;
using OrmTest;
using WellaVik.Common.Helpers;
using WellaVik.UiController.Models.Base;
using WellaVik.Business.Logic;

namespace WellaVik.UiController.Models.Inspection
{
	public abstract class BlankableCommentsViewModelBase : ViewModelBase
	{
		protected BlankableCommentsViewModelBase(bool isReadonly)
			: base(null, null)
		{
			IsReadonly = isReadonly;
		}

		//Data
		public IList<InspectionItemCommentModel> Comments { get; private set; }
		public bool IsReadonly { get; private set; }
		/// <summary>
		/// Uses IsNullOrEmpty, while CanAddNewComment uses IsNullOrWhiteSpace, so text of only
		/// spaces counts as unsaved but cannot be added.
		/// </summary>
		public bool HasUnsavedChanges { get { return !IsReadonly && !string.IsNullOrEmpty(NewCommentText); } }

		//UI
		public bool CanAddNewComment { get { return !IsReadonly && !string.IsNullOrWhiteSpace(NewCommentText); } }

		#region NewCommentText
		private string _NewCommentText;
		public string NewCommentText
		{
			get { return _NewCommentText; }
			set
			{
				if (_NewCommentText == value)
					return;

				_NewCommentText = value;
				OnPropertyChanged(nameof(NewCommentText));
				// CanAddNewComment is computed from the text, so bindings on it are told to
				// re-read whenever the text changes.
				OnPropertyChanged(nameof(CanAddNewComment));
			}
		}
		#endregion

		#region IsDirty
		private bool _IsDirty = false;
		public bool IsDirty
		{
			get { return _IsDirty; }
			set
			{
				if (_IsDirty == value)
					return;

				_IsDirty = value;
				OnPropertyChanged("IsDirty");
			}
		}
		#endregion



		//Logic
		public virtual void AddNewComment()
		{
			// Throws InvalidOperationException when the screen is read-only or the text is null or
			// blank.
			if (!CanAddNewComment)
				throw new InvalidOperationException(string.Format("Comment \"{0}\" can't be added", NewCommentText ?? "<null>"));

			var item = new InspectionItemCommentModel(NewCommentText, null, false, true, false);
			// Clearing the text also raises CanAddNewComment, which turns it back to false.
			NewCommentText = null;

			// The new comment goes to index 0, above both the stored comments and the template
			// models.
			Comments.Insert(0, item);
			item.PropertyChanged += OnCommentModelPropertyChanged;

			// The list is rebuilt as a fresh ObservableCollection copy and then announced as a
			// whole property change.
			Comments = new ObservableCollection<InspectionItemCommentModel>(Comments.ToList());
			OnPropertyChanged(nameof(Comments));

			IsDirty = true;
		}

		public abstract void Save();

		protected abstract IList<CommentBase> GetSelectedComments();

		protected abstract IList<IFillInBlankCommentTemplate> GetBlankableCommentList();

		public override void OnShow()
		{
			base.OnShow();

			InitCommentsList();
		}

		/// <summary>
		/// Sets the flag on the given item and on the one above it. For example, index 3 updates
		/// items 3 and 2, while index 0 updates only item 0. An index outside the list throws.
		/// </summary>
		public void ToggleItemBottomSeparator(int itemIndex, bool isBottomSeparatorVisible)
		{
			Comments[itemIndex].IsBottomSeparatorVisible = isBottomSeparatorVisible;

			if (itemIndex > 0)
			{
				var previousIndex = itemIndex - 1;
				Comments[previousIndex].IsBottomSeparatorVisible = isBottomSeparatorVisible;
			}
		}

		private void InitCommentsList()
		{
			var comments = GetSelectedComments();

			// In read-only mode only the stored comments are shown. They get no PropertyChanged
			// handler, and IsDirty is not reset.
			if (IsReadonly)
			{
				if (comments == null)
				{
					Comments = new List<InspectionItemCommentModel>();
					OnPropertyChanged(nameof(Comments));
					return;
				}
				else
				{
					Comments = comments.Select(x => new InspectionItemCommentModel(x.Text, x.ServerTemplateId, false, true, IsReadonly)).ToList();
					OnPropertyChanged(nameof(Comments));
					return;
				}
			}
			else
			{
				List<InspectionItemCommentModel> itemCommentModels = null;

				var blankableComments = GetBlankableCommentList();
				if (blankableComments == null)
				{
					itemCommentModels = new List<InspectionItemCommentModel>();
				}
				else
				{
					// Null templates and templates with blank text are dropped.
					itemCommentModels = blankableComments
						.Where(x => x != null && !String.IsNullOrWhiteSpace(x.Text))
						.Select(x => CreateModelForBlankableComment(x))
						.ToList();
				}

				if (comments != null)
				{
					// Template models are initialised in ascending PreferedMatchingOrder. They all
					// receive the same allComments list, which the next loop then turns into
					// models.
					var orderedBlankComments = itemCommentModels.OrderBy(x => x.PreferedMatchingOrder).ToList();
					var allComments = comments.ToList();
					foreach (var blankComment in orderedBlankComments)
					{
						OnItemInit(blankComment, allComments);
					}
					int blankCommentIndex = 0;
					foreach (var comment in allComments)
					{
						var submittedCommentModel = new InspectionItemCommentModel(comment.Text, comment.ServerTemplateId, false, true, IsReadonly);
						submittedCommentModel.PropertyChanged += OnCommentModelPropertyChanged;
						// Inserting at 0, 1, 2… keeps the stored order ahead of the templates. For
						// example, stored A, B and templates T1, T2 give A, B, T1, T2.
						itemCommentModels.Insert(blankCommentIndex, submittedCommentModel);
						blankCommentIndex++;
					}
				}

				Comments = new ObservableCollection<InspectionItemCommentModel>(itemCommentModels);
			}

			OnPropertyChanged(nameof(Comments));

			// Building the list can raise model events, so the dirty flag is cleared afterwards to
			// start from a clean state.
			IsDirty = false;
		}

		protected virtual void OnItemInit(InspectionItemCommentModel itemModel, IList<CommentBase> selectedComments)
		{
			itemModel.OnInit(selectedComments);
		}

		/// <summary>
		/// Fill-in-blank templates become InspectionItemBlankableCommentModel, and others become
		/// plain models. Both are subscribed so that they can mark the screen dirty.
		/// </summary>
		protected virtual InspectionItemCommentModel CreateModelForBlankableComment(IFillInBlankCommentTemplate comment)
		{
			var result = comment.IsFillInBlank
				? new InspectionItemBlankableCommentModel(comment, true, false)
				: new InspectionItemCommentModel(comment.Text, comment.ServerTemplateId, true, false, IsReadonly);
			result.PropertyChanged += OnCommentModelPropertyChanged;

			return result;
		}

		/// <summary>
		/// Once IsDirty is true, further events are ignored. Only a change of IsSelected or
		/// Parameter sets it, and nothing here clears it except InitCommentsList.
		/// </summary>
		protected virtual void OnCommentModelPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (IsDirty)
				return;

			if (e.PropertyName == nameof(InspectionItemCommentModel.IsSelected) || e.PropertyName == nameof(InspectionItemBlankableCommentModel.Parameter))
				IsDirty = true;
		}
	}
}
