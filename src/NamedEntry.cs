/*
 * Mutable pair of an integer index and a string label.
 */
using System;

sealed class NamedEntry
{
    public Int32 Index;
    public String Label;
}
