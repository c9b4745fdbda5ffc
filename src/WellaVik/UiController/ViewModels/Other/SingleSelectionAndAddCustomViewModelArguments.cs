using WellaVik.UiController.ViewModels.Base;

namespace WellaVik.UiController.ViewModels.Other
{
	/// <summary>
	/// Аргументы модели представления (ViewModel) фильтра одиночного выбора.
	/// </summary>
	public class SingleSelectionAndAddCustomViewModelArguments
	{
		/// <summary>
		/// Микросообщение, которое отобразится, если список элементов пуст.
		/// </summary>
		public string NoItemsInfo { get; set; }
		/// <summary>
		/// Элементы в коллекции..
		/// </summary>
		public List<SelectableItemModel> Items { get; set; }
		/// <summary>
		/// Выбранный пункт (по заголовку).
		/// </summary>
		public string SelectedCaption { get; set; }
		/// <summary>
		/// Разрешено создание кастомного пункта?
		/// </summary>
		public bool IsAddAllowed { get; set; } = true;
	}
}
