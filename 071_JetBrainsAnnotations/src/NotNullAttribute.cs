/*
 * Declares an empty, sealed attribute usable only within its own assembly; it holds no data and no
 * behavior.
 */
using System;

namespace JetBrains.Annotations
{
  internal sealed class NotNullAttribute : Attribute
  {
  }
}
