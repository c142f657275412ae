// Stand-in for the vendor platform's IResolveResult (a node of the code model: no file is parsed here, so no such node is made).
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Resolve
{
  public interface IResolveResult
  {
    ResolveErrorType ResolveErrorType { get; }
    IDeclaredElement DeclaredElement { get; }

    /// <summary>How the reference resolved (the result carries it itself).</summary>
    IResolveResult Info => this;
  }
}
