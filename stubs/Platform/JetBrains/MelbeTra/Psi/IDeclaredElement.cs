// Stand-in for the vendor IDE's code model: an element declared in code (a type, a method).
namespace JetBrains.MelbeTra.Psi
{
  public interface IDeclaredElement
  {
    string ShortName { get; }
  }
}
