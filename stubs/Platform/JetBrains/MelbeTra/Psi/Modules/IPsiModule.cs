// Stand-in for the vendor platform's IPsiModule: a module of the code model (a project, an assembly).
namespace JetBrains.MelbeTra.Psi.Modules
{
  public interface IPsiModule
  {
    string Name { get; }
  }
}
