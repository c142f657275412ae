using System;
using JetBrains.Annotations;

namespace Mono.Debugging.Autofac
{
  /// <summary>
  /// Marks a class that a debugger session creates in its component container. A component bound
  /// to a debugger type is created only by sessions of that type; one without is created by every
  /// session.
  /// </summary>
  [AttributeUsage(AttributeTargets.Class, Inherited = false)]
  [MeansImplicitUse]
  public sealed class DebuggerSessionComponentAttribute : Attribute
  {
    public DebuggerSessionComponentAttribute(Type debuggerType = null) => DebuggerType = debuggerType;

    [CanBeNull] public Type DebuggerType { get; }
  }
}
