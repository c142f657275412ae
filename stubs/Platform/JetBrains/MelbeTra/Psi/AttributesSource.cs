// Stand-in for the vendor IDE's code model: whether attributes are read from the element alone or
// from what it inherits too.
namespace JetBrains.MelbeTra.Psi
{
  public enum AttributesSource
  {
    Self,
    All
  }
}
