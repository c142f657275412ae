// Stand-in for the vendor platform's TypeContainerStyle: how the container of a type is shown.
namespace JetBrains.MelbeTra.Psi
{
  public enum TypeContainerStyle
  {
    None,
    QualifiedStyle,
    CONTAINING_TYPE
  }
}
