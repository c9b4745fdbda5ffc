/*
 * Value object for a comment template with its text, server id and fill-in-blank flag. The
 * constructor requires non-empty text, and equality needs all three fields to match.
 */
using WellaVik.Common.Helpers;
using WellaVik.Infrastructure.Model;

namespace WellaVik.Business.Inspections.CommandStack.Model.ValueObjects
{
    public class CommentTemplate : ValueObject<CommentTemplate>
    {
        public CommentTemplate(string text, int serverId, bool isFillInBlank)
        {
            Contract.Requires.NotNullOrEmpty(text, nameof(text));
            Text = text;
            ServerId = serverId;
            IsFillInBlank = isFillInBlank;
        }

        public bool IsFillInBlank { get; }
        public int ServerId { get; }
        public string Text { get; }

        protected override bool EqualsImplement(CommentTemplate other)
        {
            return Text == other.Text && ServerId == other.ServerId && IsFillInBlank == other.IsFillInBlank;
        }

        protected override int GetHashCodeImplement()
        {
            // A bool hashes to 1 for true and 0 for false. So ServerId 7 with the flag set adds 8
            // to the text's hash.
            return Text.GetHashCode() + ServerId + IsFillInBlank.GetHashCode();
        }
    }
}
