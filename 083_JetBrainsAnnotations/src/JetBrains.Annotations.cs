/*
 * Declares an empty, sealed attribute visible only inside this assembly, so applying it records
 * nothing but its presence.
 */
#nullable enable

using System;

namespace JetBrains.Annotations
{
  internal sealed class NotNullAttribute : Attribute { }
} // namespace JetBrains.Annotations
