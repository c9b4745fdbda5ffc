/*
 * Requires implementers to expose settable creation and last-update timestamps.
 */
using System;

namespace OrmTest;

public interface IAuditableEntity
{
	DateTime CreatedDate { get; set; }

	DateTime UpdatedDate { get; set; }
}
