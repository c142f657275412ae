/*
 * Exposes a metadata loader and, for a module type, a lookup of module metadata that may return
 * null, plus clearing of one module's metadata.
 */
using JetBrains.Annotations;
using JetBrains.Metadata.Reader.API;
using Debugger.Common.MetadataAndPdb;

namespace Mono.Debugging.Tools
{
  public interface IMetadataStorage
  {
    MetadataLoader MetadataLoader { get; }
  }

  public interface IMetadataStorage<TModule> : IMetadataStorage
    where TModule: class 
  {
    [CanBeNull]
    DebuggerModuleMetadata GetModuleMetadata([NotNull] TModule module);

    void ClearMetadataForModule([NotNull] TModule module);
  }
}
