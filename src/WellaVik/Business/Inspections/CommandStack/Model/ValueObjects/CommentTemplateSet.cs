/*
 * Value object wrapping an ordered, non-empty list of comment templates. Two sets are equal only
 * when their templates match in the same order, and the hash is the sum of the template hashes.
 */
using System.Collections.Generic;
using System.Linq;
using WellaVik.Common.Helpers;
using WellaVik.Infrastructure.Model;

namespace WellaVik.Business.Inspections.CommandStack.Model.ValueObjects
{
    public class CommentTemplateSet : ValueObject<CommentTemplateSet>
    {
        public CommentTemplateSet(IEnumerable<CommentTemplate> commentTemplates)
        {
            // Building the list first means the sequence is enumerated only once and the emptiness
            // check sees the actual items. A null argument therefore fails inside ToList before
            // the check runs.
            var cummentTemplatesList = commentTemplates.ToList();
            Contract.Requires.NotNullOrEmpty(cummentTemplatesList, nameof(commentTemplates));
            CommentTemplates = cummentTemplatesList;
        }

        public IReadOnlyList<CommentTemplate> CommentTemplates { get; }

        protected override bool EqualsImplement(CommentTemplateSet other)
        {
            return CommentTemplates.SequenceEqual(other.CommentTemplates);
        }

        protected override int GetHashCodeImplement()
        {
            var r = 0;

            foreach (var o in CommentTemplates)
            {
                r += o.GetHashCode();
            }

            return r;
        }
    }
}
