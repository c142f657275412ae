// Stand-in for the vendor platform's client sessions of a solution: the session of the client that
// the current request comes from, whose per-client components it holds. The local IDE is the one
// client here, and its components are the solution's.
using JetBrains.ProjectModel;

namespace JetBrains.IDE.PerClientComponents
{
  public static class ClientSessionEx
  {
    public static ISolution GetCurrentClientSession(this ISolution solution) => solution;
  }
}
