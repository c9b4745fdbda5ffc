/*
 * Extends IDestroyable so an implementer also tracks child destroyables, adding, removing and
 * enumerating them through Childern.
 */
using System.Collections.Generic;

namespace WellaVik.Common.Interfaces
{
    public interface IDestroyableParent : IDestroyable
    {
        void AddChildDestroyable(IDestroyable child);
        void RemoveChildDestroyable(IDestroyable child);

        IEnumerable<IDestroyable> Childern { get; }
    }
}
