/*
 * Keeps separator views in line with their neighbours. SetupIndexesAndSeparators walks all
 * children once, storing each visible child's index and setting each separator from its nearest
 * visible neighbours. UpdateNearSeparators later refreshes only the two separators around one
 * item. It relies on those stored indexes and on an item, separator, item layout, and it crosses
 * into the grandparent at the edges.
 */
using System;
using Android.Views;
using App3.Interfaces;
using Android.Graphics;

namespace App3.Helpers
{
    public static class SeparatorHelper
    {
        public static void SetupIndexesAndSeparators(this ViewGroup viewGroup)
        {
            int childCount = viewGroup.ChildCount;
            // prev, cur and next form a sliding window over visible children; a separator in cur
            // is set up once the next visible child is known.
            View prev = null;
            View cur = null;
            View next = null;

            for (int i = 0; i < childCount; i++)
            {
                next = viewGroup.GetChildAt(i);
                // Gone children are skipped: they get no new index and do not count as neighbours.
                if (next.Visibility == ViewStates.Gone)
                {
                    continue;
                }

                IIndexedChildView nextIndexed = next as IIndexedChildView;
                if (nextIndexed != null)
                {
                    // The index is the real child position, counting Gone children, so it matches
                    // GetChildAt.
                    nextIndexed.IndexInParent = i;
                }

                ISeparatorView curSeparator = cur as ISeparatorView;
                if (curSeparator != null)
                {
                    // For example, with children A, S, B (Gone) and C, reaching C sets up S with
                    // Setup(A, C).
                    curSeparator.Setup(prev, next);
                }
                prev = cur;
                cur = next;
            }

            ISeparatorView lastSeparator = cur as ISeparatorView;
            if (lastSeparator != null)
            {
                // The last visible child, if it is a separator, has no next neighbour.
                lastSeparator.Setup(prev, null);
            }
        }

        public static void UpdateNearSeparators(IIndexedChildView currentView)
        {
            if (currentView == null)
            {
                throw new ArgumentNullException("currentView");
            }

            View cView = (View)currentView;
            if (cView.Parent == null)
            {
                return;
            }

            ViewGroup parent = (ViewGroup)cView.Parent;
            // A negative index means the view was never indexed.
            if (currentView.IndexInParent < 0)
            {
                return;
            }

            int childCount = parent.ChildCount;
            // Separators are expected at offsets ±1 and neighbouring items at ±2.
            View prev = FindNearView(-2, currentView, parent);
            View prevSeparatorView = FindNearView(-1, currentView, parent);
            View nextSeparatorView = FindNearView(1, currentView, parent);
            View next = FindNearView(2, currentView, parent);

            ISeparatorView prevSeparatorIf = prevSeparatorView as ISeparatorView;
            if (prevSeparatorIf != null)
            {
                prevSeparatorIf.Setup(prev, cView);
            }

            ISeparatorView nextSeparatorIf = nextSeparatorView as ISeparatorView;
            if (nextSeparatorIf != null)
            {
                nextSeparatorIf.Setup(cView, next);
            }
        }


        /// <summary>
        /// Finds the child at the stored index plus indexOffset. Past either end, the search
        /// continues in the grandparent from the parent's own index with the same offset, provided
        /// the parent is indexed and has a ViewGroup parent; otherwise it returns null.
        /// </summary>
        private static View FindNearView(int indexOffset, IIndexedChildView currentView, ViewGroup parent)
        {
            int nIndex = currentView.IndexInParent + indexOffset;

            if (nIndex < 0 || nIndex >= parent.ChildCount)
            {
                ViewGroup parentParent = (parent as View).Parent as ViewGroup;
                if (parentParent == null)
                {
                    return null;
                }

                IIndexedChildView castedIndepParent = parent as IIndexedChildView;
                if (castedIndepParent == null)
                {
                    return null;
                }

                return FindNearView(indexOffset, castedIndepParent, parentParent);
            }

            View result = parent.GetChildAt(nIndex);
            if (result.Visibility == ViewStates.Gone)
            {
                int offSetSign = indexOffset < 0 ? -1 : 1;
                // A Gone child is skipped by stepping two further in the same direction, for
                // example -2 to -4 or -1 to -3, so separators and items stay apart.
                return FindNearView(indexOffset + offSetSign * 2, currentView, parent);
            }

            return result;
        }
    }
}
