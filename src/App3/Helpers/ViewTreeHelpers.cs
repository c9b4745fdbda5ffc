/*
 * Extension methods for walking the view tree: up the parent chain, over direct children, and in
 * pre-order over descendants. GetViewModel uses the parent chain to find the nearest model of a
 * given type.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using App3.Interfaces;

namespace App3.Helpers
{
    public static class ViewTreeHelpers
    {
        public static IEnumerable<View> GetAncestors(this View view)
        {
            var parent = view.Parent;
            while (parent != null)
            {
                // A parent that is not a View is yielded as null.
                yield return parent as View;
                parent = parent.Parent;
            }
        }

        public static TViewModel GetViewModel<TViewModel>(this View view) where TViewModel : class
        {
            IModelProvider provider = view as IModelProvider;
            // A model on the view itself wins over any ancestor's model.
            if (provider != null && provider.Model is TViewModel)
            {
                return (TViewModel)provider.Model;
            }

            // Takes the nearest ancestor whose Model is a TViewModel. Ancestors with models of
            // other types are skipped, and the result is null when none matches.
            return GetAncestors(view).OfType<IModelProvider>().Select(x => x.Model).OfType<TViewModel>().FirstOrDefault();
        }

        public static IEnumerable<View> Children(this ViewGroup viewGroup)
        {
            // The child count is read once, when enumeration starts.
            int childrenCount = viewGroup.ChildCount;
            for (int i = 0; i < childrenCount; i++)
            {
                yield return viewGroup.GetChildAt(i);
            }
        }

        /// <summary>
        /// Pre-order walk that yields the view itself first. When nodeFilter returns false for a
        /// group, the group is yielded but none of its descendants are.
        /// </summary>
        public static IEnumerable<View> GetDescendants(this View view, Func<ViewGroup, bool> nodeFilter = null)
        {
            yield return view;
            ViewGroup viewGroup = view as ViewGroup;
            if (viewGroup == null)
            {
                yield break;
            }

            if (nodeFilter != null && !nodeFilter(viewGroup))
            {
                yield break;
            }

            int childrenCount = viewGroup.ChildCount;
            for (int i = 0; i < childrenCount; i++)
            {
                View child = viewGroup.GetChildAt(i);
                foreach (View descendant in child.GetDescendants(nodeFilter))
                {
                    yield return descendant;
                }
            }
        }
    }
}
