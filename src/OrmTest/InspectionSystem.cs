/*
 * A named system of a form template, ordered by OrderIndex within it.
 */
using System;
using SQLite;

namespace OrmTest
{
	public class InspectionSystem : SqliteEntityBase
	{
		public string Name { get; set; }
		public Guid ServerSystemId { get; set; }
		[Indexed]
		public int InspectionFormTemplateId { get; set; }
		public int OrderIndex { get; set; }
	}
}
