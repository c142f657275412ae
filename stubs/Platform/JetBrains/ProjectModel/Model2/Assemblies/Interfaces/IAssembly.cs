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
  }
}
