/*
 * Declares locally the compiler services attribute that marks unmanaged generic constraints.
 */
using System;

namespace System.Runtime.CompilerServices
{
  internal sealed class IsUnmanagedAttribute : Attribute
  {
    public IsUnmanagedAttribute() { }
  }
}
