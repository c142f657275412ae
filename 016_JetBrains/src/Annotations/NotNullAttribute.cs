/*
 * Internal sealed marker attribute with no members or usage restrictions.
 */
using System;

namespace JetBrains.Annotations
{
  internal sealed class NotNullAttribute : Attribute { }
}
