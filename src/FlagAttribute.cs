/*
 * Marker attribute with no members, applicable to classes and methods.
 */
using System;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Method)]
internal sealed class FlagAttribute : Attribute
{
}
