// Stand-in for the vendor platform's NameStyle: how an element's name is shown.
namespace JetBrains.MelbeTra.Psi
{
  public enum NameStyle
  {
    ShortName,
    QualifiedName,
    QUALIFIED,
    QUALIFIED_LINE_NUMBER,
    FULLY_QUALIFIED,
    SHORT
  }
}
