using System;
using System.Collections.Generic;
using System.Linq;

namespace WellaVik.Common.Helpers
{
    /// <summary>
    /// A simple generic comparer solely based off of expressions (so it can be used with List.Contains, etc.)
    /// </summary>
    public class SimpleComparer<T> : IEqualityComparer<T>
    {
        /// <summary>
        /// The rule must be symmetric and treat equal items consistently, since Contains, Distinct
        /// and similar callers assume Equals behaves like an equivalence.
        /// </summary>
        private Func<T, T, bool> _CompareFunc;

        /// <summary>
        /// Initializes a new instance of the <see cref="SimpleComparer&lt;T&gt;" /> class.
        /// </summary>
        /// <param name="compareFunc">The compare func.</param>
        public SimpleComparer(Func<T, T, bool> compareFunc)
        {
            this._CompareFunc = compareFunc;
        }
        /// <summary>
        /// Determines whether the specified objects are equal.
        /// </summary>
        /// <param name="x">T1.</param>
        /// <param name="y">T2.</param>
        /// <returns>true if the specified objects are equal; otherwise, false.</returns>
        public bool Equals(T x, T y)
        {
            return this._CompareFunc(x, y);
        }

        /// <summary>
        /// Since we don't implement this, this always returns 0.
        /// </summary>
        /// <param name="obj">The object.</param>
        /// <returns>0</returns>
        public int GetHashCode(T obj)
        {
            // A constant hash puts every item in one bucket, so hashed collections fall back to
            // calling the rule on each pair; lookups become linear but never miss an equal item.
            return 0;
        }
    }
}
