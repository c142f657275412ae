// Stand-in for the vendor IDE's code model: whether library symbols are looked up too.
namespace JetBrains.MelbeTra.Psi
{
  public enum LibrarySymbolScope
  {
    NONE,
    FULL
  }
}
