// Stand-in for the vendor platform's TypeStyle: whether and which type an element's presentation shows.
namespace JetBrains.MelbeTra.Psi
{
  public enum TypeStyle
  {
    NONE,
    FIELD_VALUE_TYPE
  }
}
