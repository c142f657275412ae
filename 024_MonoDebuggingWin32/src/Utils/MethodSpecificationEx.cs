using System.Diagnostics;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Win32.Utils
{
  /// <summary>The debugger attributes of a method that the stepper follows.</summary>
  public static class MethodSpecificationEx
  {
    /// <summary>Whether a step passes through the method: it, or its type, is marked step-through or non-user code.</summary>
    public static bool ShouldStepThrough([NotNull] this MethodSpecification method) =>
      method.Method.HasAttributeOfTypes(typeof(DebuggerStepThroughAttribute), typeof(DebuggerNonUserCodeAttribute)) ||
      method.Method.DeclaringType.HasAttributeOfTypes(typeof(DebuggerStepThroughAttribute), typeof(DebuggerNonUserCodeAttribute));

    /// <summary>Whether the method is marked hidden from the debugger.</summary>
    public static bool IsDebuggerHidden([NotNull] this MethodSpecification method) =>
      method.Method.HasAttributeOfTypes(typeof(DebuggerHiddenAttribute));
  }
}
