using JetBrains.Debugger.CorApi.ComInterop;
using Mono.Debugging.Tools;

namespace Mono.Debugging.Win32.Metadata
{
  /// <summary>The metadata the session reads of the debuggee's modules, with the loader it reads them with.</summary>
  public interface IModuleMetadataStorage : IMetadataStorage<ICorDebugModule>
  {
  }
}
