// Stand-in for the vendor platform's ReferenceAccessType: how a reference uses its element: it reads
// it, writes it, or otherwise.
namespace JetBrains.MelbeTra.Psi
{
  public enum ReferenceAccessType
  {
    READ,
    WRITE,
    OTHER
  }
}
