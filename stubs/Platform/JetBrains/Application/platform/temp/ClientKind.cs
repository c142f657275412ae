// Stand-in for the vendor platform's ClientKind: the kinds of the clients of a solution.
namespace JetBrains.Application.platform.temp
{
  public enum ClientKind
  {
    UnitySolution
  }
}
