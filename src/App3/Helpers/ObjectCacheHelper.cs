/*
 * Lazily fills a field owned by the caller. The factory runs only while the field is null, and its
 * result is stored through the ref and returned; a factory that returns null is called again on
 * the next call.
 */
using System;

namespace App3.Helpers
{
    public static class ObjectCacheHelper
    {
        public static TResource Cached<TResource>(ref TResource cacheField, Func<TResource> creationFunc)
            where TResource : class
        {
            if (cacheField == null)
            {
                cacheField = creationFunc();
            }

            return cacheField;
        }

        /// <summary>
        /// Passing arg separately lets the factory be a lambda that captures nothing.
        /// </summary>
        public static TResource Cached<TArg, TResource>(ref TResource cacheField, Func<TArg, TResource> creationFunc, TArg arg)
            where TResource : class
        {
            if (cacheField == null)
            {
                cacheField = creationFunc(arg);
            }

            return cacheField;
        }
    }
}
