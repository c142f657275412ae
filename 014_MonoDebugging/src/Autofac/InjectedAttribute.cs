using System;
using JetBrains.Annotations;

namespace Mono.Debugging.Autofac
{
  /// <summary>
  /// Marks a property of a session component that the container sets after creating it, which
  /// lets components depend on each other in cycles.
  /// </summary>
  [AttributeUsage(AttributeTargets.Property)]
  [MeansImplicitUse(ImplicitUseKindFlags.Assign)]
  public sealed class InjectedAttribute : Attribute
  {
  }
}
