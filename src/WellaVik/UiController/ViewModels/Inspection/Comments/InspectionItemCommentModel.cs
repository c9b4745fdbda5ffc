/*
 * A selectable comment line whose properties raise change notifications. OnInit marks it selected
 * when it matches an entry in a list of previously saved comments, and removes that entry so no
 * later model can claim it. OnApply then adds a CommentBase for it to an output list if it is
 * still selected. Subclasses change matching through IsMatch and PreferedMatchingOrder and react
 * to selection in OnSelectionChanged.
 */
using WellaVik.UiController.Models.Base;
using OrmTest;
using System.Collections.Generic;

namespace WellaVik.UiController.ViewModels.Inspection.Comments
{
    public class InspectionItemCommentModel : ModelBase
    {
        private bool _IsSelected;
        private string _CommentText;
        private bool _IsBottomSeparatorVisible;
        private int? _ServerTemplateId;

        public InspectionItemCommentModel(
            string commentText,
            int? serverTemplateId,
            bool isPredefined,
            bool isSelected = false,
            bool isReadonly = false)
        {
            _CommentText = commentText;
            _ServerTemplateId = serverTemplateId;
            IsPredefined = isPredefined;
            _IsSelected = isSelected;
            // The bottom separator starts visible.
            _IsBottomSeparatorVisible = true;
            IsReadonly = isReadonly;
        }

        public bool IsReadonly { get; private set; }

        public int? ServerTemplateId
        {
            get { return _ServerTemplateId; }
            set
            {
                if (_ServerTemplateId == value)
                {
                    return;
                }
                _ServerTemplateId = value;
                OnPropertyChanged("ServerTemplateId");
            }
        }

        public bool IsBottomSeparatorVisible
        {
            get { return _IsBottomSeparatorVisible; }
            set
            {
                if (_IsBottomSeparatorVisible == value)
                {
                    return;
                }
                _IsBottomSeparatorVisible = value;
                OnPropertyChanged("IsBottomSeparatorVisible");
            }
        }

        public string CommentText
        {
            get { return _CommentText; }
            protected set
            {
                if (_CommentText == value)
                {
                    return;
                }
                _CommentText = value;
                OnPropertyChanged("CommentText");
            }
        }

		public bool IsPredefined { get; private set; }
		
		public bool IsSelected
		{
			get => _IsSelected;
			set
			{
				if (_IsSelected == value)
				{
					return;
				}
				_IsSelected = value;
				// The subclass hook runs before the IsSelected notification, so its side effects
				// are already done when listeners react.
				OnSelectionChanged();
				OnPropertyChanged("IsSelected");
			}
		}

        /// <summary>
        /// Plain comments report 0 here and fill-in-blank comments report 1.
        /// </summary>
        public virtual int PreferedMatchingOrder { get { return 0; } }

        protected virtual bool IsMatch(string commentText)
        {
            return this.CommentText == commentText;
        }

        public virtual void OnInit(IList<CommentBase> selectedComments)
        {
            // A null list clears the selection. A list with no matching entry leaves IsSelected as
            // it was.
            if (selectedComments == null)
            {
                IsSelected = false;
                return;
            }
            foreach (var comment in selectedComments)
            {
                if (IsMatch(comment.Text))
                {
                    // The list is modified only just before returning, so the loop never advances
                    // after the change, and only the first matching entry is consumed.
                    selectedComments.Remove(comment);
                    IsSelected = true;
                    return;
                }
            }
        }

        public virtual void OnApply(IList<CommentBase> resultCommentModelsList)
        {
            if (!IsSelected)
            {
                return;
            }
            // Only the text and the template id are saved; there is no parameter value here.
            var command = new CommentBase { Text = CommentText, ServerTemplateId = ServerTemplateId, };
            resultCommentModelsList.Add(command);
        }

        protected virtual void OnSelectionChanged()
        {
            
        }
	}
}
