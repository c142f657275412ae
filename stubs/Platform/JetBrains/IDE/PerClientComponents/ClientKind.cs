// Stand-in for the vendor platform's ClientKind: the kinds of the clients of a solution (the local IDE, a game editor's).
namespace JetBrains.IDE.PerClientComponents
{
  public enum ClientKind
  {
    Local,
    UnitySolution
  }
}
