using System;
using JetBrains.Annotations;
using JetBrains.Util;

namespace Mono.Debugging.Client
{
  /// <summary>What the debugger's host knows of the debuggee's modules beyond what the runtime says.</summary>
  public interface IDebugDataProvider
  {
    /// <summary>The file of the module with the MVID; null when the host doesn't know it.</summary>
    [CanBeNull] FileSystemPath TryGetModulePath(Guid mvid);
  }
}
