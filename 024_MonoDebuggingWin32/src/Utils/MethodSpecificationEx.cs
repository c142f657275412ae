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

    /// <summary>Whether the compiler made the method, or the type it is in.</summary>
    public static bool IsCompilerGenerated([NotNull] this MethodSpecification method) =>
      method.Method.HasAttributeOfTypes(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute)) ||
      method.Method.DeclaringType.HasAttributeOfTypes(typeof(System.Runtime.CompilerServices.CompilerGeneratedAttribute));

    /// <summary>Whether the method is a property's accessor or an operator.</summary>
    public static bool IsPropertyOrOperatorMethod([NotNull] this MethodSpecification method) =>
      method.Method.IsSpecialName && (method.Method.Name.StartsWith("get_") || method.Method.Name.StartsWith("set_") || method.Method.Name.StartsWith("op_"));

    /// <summary>Whether the method is marked hidden from the debugger.</summary>
    public static bool IsDebuggerHidden([NotNull] this MethodSpecification method) =>
      method.Method.HasAttributeOfTypes(typeof(DebuggerHiddenAttribute));
  }
}
