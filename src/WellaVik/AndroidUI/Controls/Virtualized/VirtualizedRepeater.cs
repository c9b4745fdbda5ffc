using System;
using System.Collections;
using Android.Content;
using Android.Util;
using Android.Views;
using Android.Widget;
using App3.Interfaces;

namespace WellaVik.AndroidUI.Controls.Virtualized
{
    /// <summary>
    /// A vertical list of item views, one per item of ItemsSource. Each item gets the item template
    /// of its model type (the ItemTemplateBase&lt;T&gt; whose T is the item's type or a base of it);
    /// views of a replaced list are kept and reused for items of the same type.
    /// </summary>
    public class VirtualizedRepeater : LinearLayout
    {
        private static readonly Dictionary<Type, Type> _TemplateTypes = new Dictionary<Type, Type>();
        private readonly Dictionary<Type, Stack<View>> _RecycledViews = new Dictionary<Type, Stack<View>>();
        private IList _ItemsSource;

        public VirtualizedRepeater(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
            Orientation = Orientation.Vertical;
        }

        /// <summary>
        /// While set, touches on the items are neither passed to them nor reported.
        /// </summary>
        public bool readOnly;

        public event EventHandler<ItemTouchEventArgs> ItemTouchEvent;

        public IList ItemsSource
        {
            get { return _ItemsSource; }
            set
            {
                _ItemsSource = value;
                RecycleItemViews();

                for (int i = 0; value != null && i < value.Count; i++)
                {
                    var view = GetItemView(value[i]);
                    var template = (IItemTemplate)view;
                    template.Index = i;
                    template.OnSetDataModel(value[i]);
                    AddView(view, new LinearLayout.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent));
                    template.OnShow();
                }
            }
        }

        public override bool OnInterceptTouchEvent(MotionEvent ev)
        {
            return readOnly || base.OnInterceptTouchEvent(ev);
        }

        private void RecycleItemViews()
        {
            while (ChildCount > 0)
            {
                var view = GetChildAt(ChildCount - 1);
                RemoveView(view);
                ((IItemTemplate)view).OnHide();

                if (!_RecycledViews.TryGetValue(view.GetType(), out var stack))
                {
                    _RecycledViews[view.GetType()] = stack = new Stack<View>();
                }

                stack.Push(view);
            }
        }

        private View GetItemView(object item)
        {
            var templateType = GetTemplateType(item.GetType());

            if (_RecycledViews.TryGetValue(templateType, out var stack) && stack.Count > 0)
            {
                return stack.Pop();
            }

            var view = (View)Activator.CreateInstance(templateType, Context);
            view.Touch += ItemView_Touch;
            return view;
        }

        private void ItemView_Touch(object sender, TouchEventArgs e)
        {
            // The item keeps handling its own touches (press state, Click).
            e.Handled = false;
            ItemTouchEvent?.Invoke(this, new ItemTouchEventArgs((IItemTemplate)sender, e));
        }

        private static Type GetTemplateType(Type modelType)
        {
            lock (_TemplateTypes)
            {
                if (!_TemplateTypes.TryGetValue(modelType, out var templateType))
                {
                    templateType = typeof(VirtualizedRepeater).Assembly.GetTypes()
                        .Where(t => !t.IsAbstract && !t.IsGenericTypeDefinition && typeof(View).IsAssignableFrom(t) && TemplateModelType(t)?.IsAssignableFrom(modelType) == true)
                        .OrderBy(t => TemplateModelType(t) == modelType ? 0 : 1)
                        .FirstOrDefault()
                        ?? throw new InvalidOperationException($"No item template for {modelType}");
                    _TemplateTypes[modelType] = templateType;
                }

                return templateType;
            }
        }

        /// <summary>
        /// The model type T of a template deriving from a generic IItemTemplate base such as ItemTemplateBase&lt;T&gt;.
        /// </summary>
        private static Type TemplateModelType(Type templateType)
        {
            for (var t = templateType.BaseType; t != null; t = t.BaseType)
            {
                if (t.IsGenericType && t.GetGenericArguments().Length == 1 && typeof(IItemTemplate).IsAssignableFrom(t))
                {
                    return t.GetGenericArguments()[0];
                }
            }

            return null;
        }
    }

    public class ItemTouchEventArgs : EventArgs
    {
        public ItemTouchEventArgs(IItemTemplate senderItemView, View.TouchEventArgs originalEventArgs)
        {
            SenderItemView = senderItemView;
            OriginalEventArgs = originalEventArgs;
        }

        public IItemTemplate SenderItemView { get; }

        public View.TouchEventArgs OriginalEventArgs { get; }
    }
}
