// Stand-in for the vendor platform's ReferenceAccessType: whether a use of an element reads or writes it.
namespace JetBrains.MelbeTra.Psi
{
  public enum ReferenceAccessType
  {
    OTHER,
    READ,
    WRITE,
    READ_WRITE
  }
}
