// Stand-in for the vendor platform's IAssembly: an assembly of the solution's assembly model, read
// from the files that hold it.
using System.Collections.Generic;
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;

namespace JetBrains.ProjectModel.Model2.Assemblies.Interfaces
{
  public interface IAssembly
  {
    AssemblyId Id { get; }
    AssemblyNameInfo AssemblyName { get; }
    /// <summary>The first of its files.</summary>
    IAssemblyLocation Location { get; }
    /// <summary>True when no file of the assembly could be read.</summary>
    bool IsMissing { get; }
    IEnumerable<IAssemblyFile> GetFiles();
    /// <summary>The framework the assembly is built for (the stand-in reads none: any).</summary>
    JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId TargetFrameworkId =>
      JetBrains.Util.Dotnet.TargetFrameworkIds.TargetFrameworkId.Create(global::NuGet.Frameworks.NuGetFramework.AnyFramework);
  }
}
