// Stand-in for the vendor platform's IAssemblyFactory: adds the assembly of a file to the model, for
// as long as a reference to it is held.
using JetBrains.Metadata.Reader.API;

namespace JetBrains.ProjectModel.Model2.Assemblies.Interfaces
{
  public interface IAssemblyFactory
  {
    IAssemblyCookie AddRef(IAssemblyLocation location, string owner, IModuleReferenceResolveContext context);
  }
}
