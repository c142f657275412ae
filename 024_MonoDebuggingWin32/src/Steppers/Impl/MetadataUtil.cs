using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Win32.Steppers.Impl
{
  public static class MetadataUtil
  {
    /// <summary>Whether stepping (and the return values it shows) skips the method: it is debugger-hidden or steps through, or a provider hides it; not an unknown one.</summary>
    public static bool IsHiddenInStepping([CanBeNull] IMetadataMethod method, [NotNull] IEnumerable<IAdditionalDebuggerHiddenProvider> providers) =>
      method != null && (method.HasCustomAttribute("System.Diagnostics.DebuggerHiddenAttribute") ||
                         method.HasCustomAttribute("System.Diagnostics.DebuggerStepThroughAttribute") ||
                         providers.Any(provider => provider.IsHidden(method)));
  }
}
