using JetBrains.Annotations;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  public static class ReturnValueBreakpointEx
  {
    /// <summary>The method the breakpoint's call names, from the caller's metadata; null for a call of no token (calli) or metadata that cannot be read.</summary>
    [CanBeNull]
    public static IMetadataMethod GetMethod([NotNull] this ReturnValueBreakpoint breakpoint, [CanBeNull] IMetadataAssemblyInternals metadata) =>
      breakpoint.FunctionToken == 0 ? null : metadata?.GetMethodFromToken(new MetadataToken(breakpoint.FunctionToken))?.Method;

    /// <summary>The name a returned value is shown under: the called method's, with its type's.</summary>
    [NotNull]
    public static string GetFunctionName([NotNull] this ReturnValueBreakpoint breakpoint, [CanBeNull] IMetadataMethod method) =>
      method == null ? "[Unknown method]" : $"{method.DeclaringType.TypeName}.{method.Name}";
  }
}
