// Stand-in for the vendor platform's Assembly: an assembly of the solution's assembly model, as a
// module of the project model (the stand-in's modules are its projects, so no module is one).
using JetBrains.Metadata.Reader.API;
using JetBrains.Metadata.Utils;

namespace JetBrains.ProjectModel.Model2.Assemblies.Impl
{
  public abstract class Assembly
  {
    public abstract AssemblyNameInfo AssemblyName { get; }
    public abstract IAssemblyLocation Location { get; }
  }
}
