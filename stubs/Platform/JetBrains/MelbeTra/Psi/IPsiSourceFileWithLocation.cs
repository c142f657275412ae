// Stand-in for the vendor platform's IPsiSourceFileWithLocation: a source file of the code model that
// lies at a path.
namespace JetBrains.MelbeTra.Psi
{
  public interface IPsiSourceFileWithLocation : IPsiSourceFile
  {
  }
}
