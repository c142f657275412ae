/*
 * Maps assembly names to their build output entries and carries the solution directory. Lookups by
 * AssemblyNameInfo go straight to the one-to-list map. Lookups by plain name scan a flattened list
 * that is built once and cached. EmptyInstance has an empty map and an empty directory.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Debugger.Common.OutputAssemblies;
using JetBrains.Annotations;
using JetBrains.Metadata.Utils;
using JetBrains.Util;
using Mono.Debugging.Client;
using Mono.Debugging.Utils;

namespace Mono.Debugging.ExternalProviders
{
  public class OutputAssembliesInfo : IOutputAssembliesInfo
  {
    public static readonly OutputAssembliesInfo EmptyInstance =
      new OutputAssembliesInfo(new OneToListMap<AssemblyNameInfo, DebuggerOutputAssemblyInfo>(), string.Empty);

    public string SolutionDirectory { get; }
    private List<DebuggerOutputAssemblyInfo> myAllOutputAssemblies;
    private readonly OneToListMap<AssemblyNameInfo, DebuggerOutputAssemblyInfo> myOutputAssembliesInfo;

    public int Count => myOutputAssembliesInfo.Count;
    public bool IsEmpty => Count == 0;

    /// <summary>
    /// Built on first access with ToList and then reused, so it is a snapshot of the map at that
    /// moment.
    /// </summary>
    public IReadOnlyList<DebuggerOutputAssemblyInfo> AllOutputAssemblies =>
      myAllOutputAssemblies ??= myOutputAssembliesInfo.Values.ToList();

    public OutputAssembliesInfo(
      [NotNull] OneToListMap<AssemblyNameInfo, DebuggerOutputAssemblyInfo> outputAssembliesInfo,
      [NotNull] string solutionDirectory)
    {
      SolutionDirectory = solutionDirectory;
      myOutputAssembliesInfo = outputAssembliesInfo;
    }

    public DebuggerOutputAssemblyInfo? TryOutputAssemblyInfo(AssemblyNameInfo assemblyNameInfo)
    {
      var outputAssemblies = myOutputAssembliesInfo.GetValuesSafe(assemblyNameInfo);
      // Returns null when nothing matches; when several entries match, the one returned is
      // whichever comes first in the map.
      return !outputAssemblies.Any() ? null : outputAssemblies.First();
    }

    public IReadOnlyCollection<DebuggerOutputAssemblyInfo> GetOutputAssemblies(AssemblyNameInfo assemblyNameInfo)
    {
      return myOutputAssembliesInfo.GetValuesCollection(assemblyNameInfo);
    }

    public IReadOnlyCollection<DebuggerOutputAssemblyInfo> GetOutputAssemblies(string assemblyName)
    {
      // string.Equals here is an ordinal, case-sensitive comparison on Name alone, so entries that
      // differ in other parts of the name all match.
      return AllOutputAssemblies
        .Where(assembly => assembly.AssemblyNameInfo.Name.Equals(assemblyName))
        .ToIReadOnlyList();
    }
  }
}
