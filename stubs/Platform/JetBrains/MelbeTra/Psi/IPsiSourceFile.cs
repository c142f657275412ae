// Stand-in for the vendor platform's IPsiSourceFile: a source file of the code model.
namespace JetBrains.MelbeTra.Psi
{
  public interface IPsiSourceFile
  {
  }
}
