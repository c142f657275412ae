using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Mono.Debugger.Soft;

namespace Mono.Debugging.Soft.Utils
{
  public static class MethodMirrorUtil
  {
    /// <summary>The method's generic arguments; none for a method that is not generic, or on a runtime too old to tell.</summary>
    [NotNull]
    public static IReadOnlyList<TypeMirror> GetGenericArgumentsSafe([NotNull] this MethodMirror method) =>
      method.VirtualMachine.Version.AtLeast(2, 12) && method.IsGenericMethod ? method.GetGenericArguments() : Array.Empty<TypeMirror>();
  }
}
