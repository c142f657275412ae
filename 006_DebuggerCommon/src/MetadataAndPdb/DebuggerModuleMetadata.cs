using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;

namespace Debugger.Common.MetadataAndPdb
{
  /// <summary>The metadata the debugger read for one module of the debuggee.</summary>
  public class DebuggerModuleMetadata
  {
    /// <param name="metadataAssembly">The module's metadata.</param>
    /// <param name="isFullAssembly">Whether it was read from the whole assembly (with its manifest), not from the module alone.</param>
    /// <param name="assemblyLocation">The assembly's file, when it is known.</param>
    public DebuggerModuleMetadata([NotNull] IMetadataAssembly metadataAssembly, bool isFullAssembly = true,
      [CanBeNull] AssemblyLocation assemblyLocation = null)
    {
      MetadataAssembly = metadataAssembly;
      IsFullAssembly = isFullAssembly;
      AssemblyLocation = assemblyLocation ?? metadataAssembly.Location;
    }

    [NotNull] public IMetadataAssembly MetadataAssembly { get; }

    public bool IsFullAssembly { get; }

    [CanBeNull] public AssemblyLocation AssemblyLocation { get; }
  }
}
