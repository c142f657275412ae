/*
 * Marker attribute with no members, applied to the compiler-support attributes in this project.
 */
using System;

namespace Microsoft.CodeAnalysis;
#nullable disable
internal sealed class EmbeddedAttribute : Attribute
{
  public EmbeddedAttribute()
  {
  }
}
