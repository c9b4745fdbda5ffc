/*
 * Counts the parent's items by priority (total, green, yellow and red) and keeps three toggles
 * that filter those items by priority. Each count is computed from the parent's Items on first
 * read and cached until Setup clears the caches and raises change notifications. When no toggle is
 * set, ShowAll is true and every item passes Filter. Changing a toggle or calling ResetFilter asks
 * the parent to rebuild its filtered items through RefreshFilteredItems.
 */
using System;
using System.Linq;
using WellaVik.DataContract;
using WellaVik.UiController.Models.Base;

namespace OrmTest
{
	public class InspectionCountersSectionModel : ModelBase
	{
		private InspectionViewModel _Parent;
		/// <summary>
		/// Null means the value has not been counted yet. Each getter fills its field from the
		/// parent's Items on first read and keeps it until NotifyCountersChanged clears it.
		/// </summary>
		private int? _TotalItemsCount;
		private int? _GreenItemsCount;
		private int? _YellowItemsCount;
		private int? _RedItemsCount;

		private bool _ShowRed;
		private bool _ShowYellow;
		private bool _ShowGreen;

		public InspectionCountersSectionModel(InspectionViewModel parent)
		{
			_Parent = parent;
		}

		/// <summary>
		/// Reading TotalItemsCount fills its cache if empty. The counters are hidden in single-item
		/// mode or when there are no items.
		/// </summary>
		public bool ShowCounters => !_Parent.SingleItemMode && TotalItemsCount != 0;

		public int TotalItemsCount
		{
			get
			{
				if (!_TotalItemsCount.HasValue)
				{
					if (_Parent.Items == null)
						_TotalItemsCount = 0;
					else
						_TotalItemsCount = _Parent.Items.Count;
				}

				return _TotalItemsCount.Value;
			}
		}

		public int GreenItemsCount
		{
			get
			{
				if (!_GreenItemsCount.HasValue)
				{
					if (_Parent.Items == null)
						_GreenItemsCount = 0;
					else
						_GreenItemsCount = _Parent.Items.Count(x => x.DataContract.Priority == InspectionItemPriority.Green);
				}

				return _GreenItemsCount.Value;
			}
		}

		public int YellowItemsCount
		{
			get
			{
				if (!_YellowItemsCount.HasValue)
				{
					if (_Parent.Items == null)
						_YellowItemsCount = 0;
					else
						_YellowItemsCount = _Parent.Items.Count(x => x.DataContract.Priority == InspectionItemPriority.Yellow);
				}

				return _YellowItemsCount.Value;
			}
		}

		public int RedItemsCount
		{
			get
			{
				if (!_RedItemsCount.HasValue)
				{
					if (_Parent.Items == null)
						_RedItemsCount = 0;
					else
						_RedItemsCount = _Parent.Items.Count(x => x.DataContract.Priority == InspectionItemPriority.Red);
				}

				return _RedItemsCount.Value;
			}
		}

		public bool ShowGreen
		{
			get
			{
				return _ShowGreen;
			}
			set
			{
				// Setting the same value returns early, so no notification is raised and the
				// parent is not refreshed.
				if (_ShowGreen == value)
					return;

				_ShowGreen = value;
				OnPropertyChanged(nameof(ShowGreen));
				OnFilterChanged();
			}
		}

		public bool ShowYellow
		{
			get
			{
				return _ShowYellow;
			}
			set
			{
				if (_ShowYellow == value)
					return;

				_ShowYellow = value;
				OnPropertyChanged(nameof(ShowYellow));
				OnFilterChanged();
			}
		}

		public bool ShowRed
		{
			get
			{
				return _ShowRed;
			}
			set
			{
				if (_ShowRed == value)
					return;

				_ShowRed = value;
				OnPropertyChanged(nameof(ShowRed));
				OnFilterChanged();
			}
		}

		/// <summary>
		/// When no toggles are set, nothing is filtered out. For example, if only ShowRed is true,
		/// this is false and Filter keeps only red items.
		/// </summary>
		public bool ShowAll => !ShowGreen
				&& !ShowYellow
				&& !ShowRed;

		public void Setup()
		{
			NotifyCountersChanged();
		}

		public void ResetFilter()
		{
			// When no toggle is set there is nothing to clear, so the parent is not asked to
			// refresh.
			if (ShowAll)
				return;

			// The fields are written directly rather than through the setters, so the parent
			// refreshes once instead of up to three times.
			_ShowGreen = false;
			_ShowYellow = false;
			_ShowRed = false;

			OnPropertyChanged(nameof(ShowGreen));
			OnPropertyChanged(nameof(ShowYellow));
			OnPropertyChanged(nameof(ShowRed));
			OnPropertyChanged(nameof(ShowAll));

			OnFilterChanged();
		}

		internal bool Filter(InspectionItemModel item)
		{
			if (ShowAll)
				return true;

			switch (item.DataContract.Priority)
			{
				case InspectionItemPriority.Green:
					return ShowGreen;
				// Items with priority Other pass only through the ShowAll check above, because no
				// toggle selects them.
				case InspectionItemPriority.Other:
					return false;

				case InspectionItemPriority.Yellow:
					return ShowYellow;

				case InspectionItemPriority.Red:
					return ShowRed;

				default:
					// Any priority value outside the four handled cases throws.
					throw new ArgumentOutOfRangeException();
			}
		}

		private void NotifyCountersChanged()
		{
			// Clearing the caches makes the next read of each count recount from the parent's
			// current Items.
			_GreenItemsCount = default(int?);
			_RedItemsCount = default(int?);
			_TotalItemsCount = default(int?);
			_YellowItemsCount = default(int?);

			OnPropertyChanged(nameof(TotalItemsCount));
			OnPropertyChanged(nameof(GreenItemsCount));
			OnPropertyChanged(nameof(YellowItemsCount));
			OnPropertyChanged(nameof(RedItemsCount));
		}

		private void OnFilterChanged()
		{
			_Parent.RefreshFilteredItems();
		}
	}
}
