// Stand-in for the vendor platform's IdKind: the two sides of a protocol take ids from
// different ranges, so ids they create never collide.
namespace JetBrains.Rd
{
  public enum IdKind
  {
    Client,
    Server
  }
}
