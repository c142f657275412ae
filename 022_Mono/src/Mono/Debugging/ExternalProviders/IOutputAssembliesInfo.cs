/*
 * Lists output assemblies and looks them up by assembly name. TryOutputAssemblyInfo returns at
 * most one result, as a nullable value, while GetOutputAssemblies returns a collection of matches
 * annotated not null.
 */
using System.Collections.Generic;
using Debugger.Common.OutputAssemblies;
using JetBrains.Annotations;
using JetBrains.Metadata.Utils;

namespace Mono.Debugging.ExternalProviders
{
  public interface IOutputAssembliesInfo
  {
    int Count { get; }
    bool IsEmpty { get; }
    IReadOnlyList<DebuggerOutputAssemblyInfo> AllOutputAssemblies { get; }

    DebuggerOutputAssemblyInfo? TryOutputAssemblyInfo([NotNull] AssemblyNameInfo assemblyNameInfo);

    [NotNull]
    IReadOnlyCollection<DebuggerOutputAssemblyInfo> GetOutputAssemblies([NotNull] AssemblyNameInfo assemblyNameInfo);
  }
}
