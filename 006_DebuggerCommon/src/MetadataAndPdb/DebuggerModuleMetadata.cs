using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Debugger.Common.MetadataAndPdb
{
  /// <summary>The metadata the debugger read for one module of the debuggee.</summary>
  public class DebuggerModuleMetadata
  {
    public DebuggerModuleMetadata([NotNull] IMetadataAssembly metadataAssembly) => MetadataAssembly = metadataAssembly;

    [NotNull] public IMetadataAssembly MetadataAssembly { get; }
  }
}
