// Stand-in for the vendor platform's IAssemblyFile: a file that holds an assembly of the model.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.ProjectModel.Model2.Assemblies.Interfaces
{
  public interface IAssemblyFile
  {
    IAssemblyLocation Location { get; }
    IAssembly Assembly { get; }
  }
}
