/*
 * Wraps a ShortInspectionSystemInfo and exposes its fields for display. A NoIssuesSection entry
 * never counts as selected and reports zero selected items, whatever the contract's
 * SelectedItemsCount holds.
 */
using System;
using WellaVik.DataContract;
using WellaVik.UiController.Models.Base;

namespace OrmTest
{
	public class InspectionSystemModel : DataModelBase<ShortInspectionSystemInfo>
	{
		public InspectionSystemModel(ShortInspectionSystemInfo dataContract) : base(dataContract)
		{
		}

		/// <summary>
		/// True only for entries that are not NoIssuesSection and have a nonzero selected count;
		/// ShowItemsCount uses the same test.
		/// </summary>
		public bool IsSelected => DataContract.Type != ShortInspectionSystemInfoType.NoIssuesSection && DataContract.SelectedItemsCount != 0;

		public string Caption => DataContract.Name;

		public bool ShowItemsCount => DataContract.Type != ShortInspectionSystemInfoType.NoIssuesSection && DataContract.SelectedItemsCount != 0;

		public int SelectedItemsCount
		{
			get
			{
				if (DataContract.Type == ShortInspectionSystemInfoType.NoIssuesSection)
					return 0;

				return DataContract.SelectedItemsCount;
			}
		}

		public ShortInspectionSystemInfoType Type => DataContract.Type;

		public int InspectionSystemId => DataContract.InspectionSystemId;
	}
}
