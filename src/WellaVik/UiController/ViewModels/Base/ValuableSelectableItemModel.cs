/*
 * A selectable item that carries a typed value, fixed at construction, alongside its caption.
 */
namespace WellaVik.UiController.ViewModels.Base
{
    public class ValuableSelectableItemModel<T> : SelectableItemModel
    {
        public ValuableSelectableItemModel(string caption, T value)
        {
            Caption = caption;
            Value = value;
        }

        public T Value { get; private set; }
    }
}
