using WellaVik.UiController.Models.Base;
using WellaVik.UiController.ViewModels.Base;

namespace WellaVik.UiController.ViewModels.Other
{
	/// <summary>
	/// Модель (представление) фильтра для одиночного выбора.
	/// </summary>
	public class SingleSelectionAndAddCustomViewModel : ViewModelBase
	{
		public bool IsAddVisble { get; private set; } = true;

		/// <summary>
		/// Модель (представление) фильтра для одиночного выбора.
		/// </summary>
		/// <param name="args">Аргументы модели представления (ViewModel) фильтра одиночного выбора.</param>
		public SingleSelectionAndAddCustomViewModel(SingleSelectionAndAddCustomViewModelArguments args)
		{
			// OriginalItems keeps the caller's list as given, so IsExistsItemWithCaption checks
			// only real items and never the custom entry inserted below.
			OriginalItems = args.Items;
			CombinedItems = args.Items.ToList();
			IsAddVisble = args.IsAddAllowed;

			// A selected caption not found in the list becomes a selected custom item at the top,
			// so a value entered earlier still shows up when the screen reopens.
			if (IsCustomCaption(args.SelectedCaption))
			{
				var customItem = new SelectableItemModel
				{
					Caption = args.SelectedCaption,
					IsSelected = true
				};
				CombinedItems.Insert(0, customItem);
			}

			NoItemsInfo = args.NoItemsInfo;

			// Items with null or empty captions are dropped after the custom item is inserted, so
			// an empty selected caption adds nothing visible; ApplyFilter also relies on this
			// because it calls IndexOf on every caption.
			foreach (var item in CombinedItems.Where(x => string.IsNullOrEmpty(x.Caption)).ToList())
			{
				CombinedItems.Remove(item);
			}
		}
		public string NoItemsInfo { get; private set; }
		private string _Filter;

		private List<SelectableItemModel> OriginalItems { get; set; }
		private List<SelectableItemModel> CombinedItems { get; set; }
		/// <summary>
		/// Список с учетом фильтра.
		/// </summary>
		public List<SelectableItemModel> FilteredItems => HasFilter ? ApplyFilter() : CombinedItems;

		/// <summary>
		/// Есть ли элементы для отображения?
		/// </summary>
		public bool HasItems
		{
			get
			{
				var items = FilteredItems;
				// A null list counts as having items, so the empty-list message is shown only for
				// a real empty list.
				return items == default || items.Count() != default;
			}
		}
		public bool IsAddEnabled => HasFilter && IsAddVisble;

		/// <summary>
		/// Есть ли в фильтре текст?
		/// </summary>
		private bool HasFilter => !string.IsNullOrEmpty(Filter);

		/// <summary>
		/// Текущая строка фильтра (контролл поиска).
		/// </summary>
		public string Filter
		{
			get
			{
				return _Filter;
			}
			set
			{
				if (_Filter == value)
				{
					return;
				}

				_Filter = value;
				OnPropertyChanged(nameof(Filter));
				// IsAddEnabled depends on the filter text, so it has to be raised with every
				// filter change.
				OnPropertyChanged(nameof(IsAddEnabled));
				OnPropertyChanged(nameof(FilteredItems));
				OnPropertyChanged(nameof(HasItems));
			}
		}

		/// <summary>
		/// Выбранный пункт (из отфильтрованных) или пункт с текущим текстом фильтра.
		/// </summary>
		public SelectableItemModel SelectedItem
		{
			get
			{
				SelectableItemModel result = null;

				// Any filter text that matches no original item yields a new custom item, so
				// typing "Oil" with only "Oil filter" listed selects "Oil" rather than the list
				// entry.
				if (IsCustomCaption(Filter))
				{
					result = new SelectableItemModel
					{
						Caption = Filter,
						IsSelected = true
					};
				}
				else
				{
					result = FilteredItems?.FirstOrDefault(x => string.Equals(x.Caption, Filter, StringComparison.OrdinalIgnoreCase));
				}

				return result;
			}
		}
		/// <summary>
		/// Есть ли такое значение фильтра в списке доступных объектов элементов?
		/// </summary>
		/// <param name="caption">Текст для проверки.</param>
		/// <returns>Существует ли такой объект?</returns>
		public bool IsExistsItemWithCaption(string caption)
		{
			Predicate<SelectableItemModel> exists = (x) => string.Equals(caption, x.Caption, StringComparison.OrdinalIgnoreCase);

			// Empty or null captions never count as existing, so IsCustomCaption returns true for
			// them.
			return !string.IsNullOrEmpty(caption) ?
				OriginalItems
					.Where(x => exists(x))
					.Count() != default :
				false;
		}

		#region Private Methods
		/// <summary>
		/// Применить фильтр.
		/// Все результаты, которые содержат текст, указанный в строке фильтра (без учета регистра).
		/// </summary>
		private List<SelectableItemModel> ApplyFilter()
		{
			Predicate<SelectableItemModel> contains = (x) => x.Caption.IndexOf(Filter, StringComparison.OrdinalIgnoreCase) >= 0;

			return HasFilter ?
				CombinedItems.Where(x => contains(x)).ToList() :
				CombinedItems;
		}
		/// <summary>
		/// Проверка на уникальность строки фильтра.
		/// </summary>
		/// <param name="caption">Строка для проверки.</param>
		/// <returns>Нет ли такого объекта?</returns>
		private bool IsCustomCaption(string caption)
		{
			return !IsExistsItemWithCaption(caption);
		}
		#endregion
	}
}
