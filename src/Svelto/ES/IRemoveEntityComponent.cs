/*
 * Holds a settable removeEntity Action delegate for a component.
 */
using System;

namespace Svelto.ES
{
    public interface IRemoveEntityComponent
    {
        Action removeEntity { get; set; }
    }
}
