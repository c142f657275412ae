// Stand-in for the vendor platform's FindExecution: whether a search goes on.
namespace JetBrains.MelbeTra.Psi.Search
{
  public enum FindExecution
  {
    Continue,
    Stop
  }
}
