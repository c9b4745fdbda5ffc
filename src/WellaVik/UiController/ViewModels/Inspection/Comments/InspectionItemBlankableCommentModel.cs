/*
 * A selectable comment built from a template whose text may contain a {0} blank. The constructor
 * splits the template around the first {0} into a prefix and a postfix and shows the blank as
 * underscores. Setting Parameter fills the blank, rebuilds CommentText and selects the comment
 * when the value is non-empty. IsMatch works in reverse: it recognises a saved comment by its
 * prefix and postfix and pulls the middle back into Parameter. OnApply writes a selected comment
 * out together with its parameter, and numeric subclasses use FormatParameter to normalise typed
 * input.
 */
using OrmTest;
using System;

namespace WellaVik.UiController.ViewModels.Inspection.Comments
{
    public class InspectionItemBlankableCommentModel : InspectionItemCommentModel
    {
        IFillInBlankCommentTemplate _BlankableComment;
        string _Prefix;
        string _Postfix;

        /// <summary>
        /// The base receives the raw template text, so CommentText still contains {0} until a blank
        /// is found below.
        /// </summary>
        public InspectionItemBlankableCommentModel(IFillInBlankCommentTemplate blankableComment, bool isPredefined, bool isSelected = false)
            : base(blankableComment.Text, blankableComment.ServerTemplateId, isPredefined, isSelected)
        {
            _BlankableComment = blankableComment;
            if (_BlankableComment.IsFillInBlank)
            {
                // Empty template text leaves IsFillInBlank false, so the comment behaves as plain
                // text.
                if (String.IsNullOrEmpty(_BlankableComment.Text))
                {
                    return;
                }
                // Only the first {0} splits the text. For example, "Mileage {0} km" gives the
                // prefix "Mileage " and the postfix " km", displayed as "Mileage ___ km".
                int blankSignIndex = _BlankableComment.Text.IndexOf("{0}");
                if (blankSignIndex < 0)
                {
                    IsFillInBlank = false;
                    return;
                }
                IsFillInBlank = _BlankableComment.IsFillInBlank;
	            _Prefix = _BlankableComment.Text.Substring(0, blankSignIndex);
                _Postfix = _BlankableComment.Text.Substring(blankSignIndex + "{0}".Length);
                this.CommentText = String.Format("{0}___{1}", _Prefix, _Postfix);
            }
        }

        public override int PreferedMatchingOrder { get { return 1; } }

        public bool IsFillInBlank { get; private set; }

        public string Prefix
        {
            get { return _Prefix; }
        }

        public string Postfix
        {
            get { return _Postfix; }
        }

        public virtual bool IsNumeric
        {
            get { return false; }
        }

        string _Parameter;
        public virtual string Parameter
        {
            get { return _Parameter; }
            set
            {
                // On a comment without a blank, assignments are dropped and Parameter stays null.
                if (!IsFillInBlank)
                {
                    return;
                }
                if (_Parameter == value)
                {
                    return;
                }
                _Parameter = value;
                // A null or empty value deselects the comment and any other text selects it.
                // IsSelected changes before CommentText, so selection handlers still see the old
                // text.
                this.IsSelected = !String.IsNullOrEmpty(_Parameter);
                this.CommentText = String.Format("{0}{1}{2}", Prefix, _Parameter, Postfix);
                OnPropertyChanged("Parameter");
            }
        }

        protected override bool IsMatch(string commentText)
        {
            if (String.IsNullOrEmpty(commentText))
            {
                return false;
            }
            if (!IsFillInBlank)
            {
                return commentText == _BlankableComment.Text;
            }
            // For example, with prefix "Mileage " and postfix " km", the text "Mileage 12,000 km"
            // matches and sets Parameter to "12,000". Matching therefore overwrites Parameter,
            // which also selects the comment when the middle part is non-empty.
            if (!String.IsNullOrEmpty(_Prefix))
            {
                if (!commentText.StartsWith(_Prefix))
                {
                    return false;
                }
                commentText = commentText.Substring(_Prefix.Length);
            }
            if (!String.IsNullOrEmpty(_Postfix))
            {
                if (!commentText.EndsWith(_Postfix))
                {
                    return false;
                }
                commentText = commentText.Remove(commentText.Length - _Postfix.Length);
            }
            Parameter = commentText;
            return true;
        }

        protected virtual void OnIntParameterParced(int intValue)
        {
            
        }

        /// <summary>
        /// Keeps only the ASCII digits, so "12,500 mi" becomes "12500"; text without any digits
        /// gives an empty string.
        /// </summary>
        public string GetIntFromParameter(string parameterText)
        {
            var intResult = new System.Text.StringBuilder();
            foreach (var c in parameterText)
            {
                if (c >= '0' && c <= '9')
                {
                    intResult.Append(c);
                }
            }
            return intResult.ToString();
        }

        /// <summary>
        /// For numeric comments, "12500" passes 12500 to OnIntParameterParced and comes back
        /// grouped per the current culture, e.g. "12,500". Empty input, and digit strings that
        /// don't parse (no digits, or too many for Int32), are returned unchanged.
        /// </summary>
        public virtual string FormatParameter(string parameterText)
        {
            if (IsNumeric)
            {
                if (String.IsNullOrEmpty(parameterText))
                {
                    return parameterText;
                }
                var intValue = 0;
                if (!Int32.TryParse(GetIntFromParameter(parameterText), out intValue))
                {
                    return parameterText;
                }
                OnIntParameterParced(intValue);
                return intValue.ToString("N0");
            }
            return parameterText;
        }

        public bool IsEditing;

        public override void OnApply(System.Collections.Generic.IList<CommentBase> resultCommentModelsList)
        {
            if (!IsSelected)
            {
                return;
            }
            // Unlike the base class, the saved comment also carries ParameterValue, which keeps
            // the filled value alongside the full text.
            var command = new CommentBase { Text = CommentText, ServerTemplateId = ServerTemplateId, ParameterValue = Parameter, };
            resultCommentModelsList.Add(command);
        }
    }
}
