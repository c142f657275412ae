// Stand-in for the vendor platform's IAssemblyPsiModule: the module of a referenced assembly (none is made here).
namespace JetBrains.MelbeTra.Psi.Modules
{
  public interface IAssemblyPsiModule : IPsiModule
  {
  }
}
