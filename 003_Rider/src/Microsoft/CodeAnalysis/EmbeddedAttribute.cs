/*
 * Declares an attribute type that carries no data and takes no arguments.
 */
using System;

namespace Microsoft.CodeAnalysis;

internal sealed class EmbeddedAttribute : Attribute
{
  public EmbeddedAttribute()
  {}
}
