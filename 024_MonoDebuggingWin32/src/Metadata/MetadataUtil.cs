using System.Collections.Generic;
using System.Linq;
using Debugger.Common.ManagedSymbols;
using JetBrains.Annotations;
using JetBrains.Metadata.Access;
using JetBrains.Metadata.Reader.API;

namespace Mono.Debugging.Win32.Metadata
{
  public static class MetadataUtil
  {
    /// <summary>The imports of the method's symbols, the types they name resolved in the assembly's metadata.</summary>
    [NotNull]
    public static ISet<IManagedImport> GetAvailableImports([NotNull] IManagedSymbolMethod method, [NotNull] IMetadataAssemblyInternals assembly) =>
      method.GetImports().Select(x => x is ManagedImport { TypeToken: not 0 } import
        ? import with { TypeName = assembly.GetTypeFromToken(new MetadataToken(import.TypeToken), null)?.FullName }
        : x).ToHashSet();
  }
}
