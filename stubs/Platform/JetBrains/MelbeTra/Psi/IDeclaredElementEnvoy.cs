// Stand-in for the vendor platform's IDeclaredElementEnvoy: holds an element of the code and gives it
// back while it is valid.
namespace JetBrains.MelbeTra.Psi
{
  public interface IDeclaredElementEnvoy
  {
    IDeclaredElement GetValidDeclaredElement();
  }
}
