/*
 * Read-only comment template contract: text, fill-in flag, optional server id.
 */
using System;

namespace OrmTest;

public interface IFillInBlankCommentTemplate
{
	Boolean IsFillInBlank { get; }

	String Text { get; }

	Int32? ServerTemplateId { get; }
}
