// Stand-in for the vendor platform's IPsiAssemblyModule: the code model's module of a compiled assembly.
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;

namespace JetBrains.MelbeTra.Psi.Modules
{
  public interface IPsiAssemblyModule : IPsiModule
  {
    IAssembly Assembly { get; }
  }
}
