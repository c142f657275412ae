// Stand-in for the vendor platform's ResolveState: what a name of a stack trace resolved to.
using System.Collections.Generic;
using System.Linq;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.StackTraces.StackTrace.Nodes.Resolve
{
  public sealed class ResolveState
  {
    public static readonly ResolveState Unresolved = new ResolveState(NodeState.Unresolved, new IDeclaredElement[0]);

    public ResolveState(NodeState state, IList<IDeclaredElement> candidates)
    {
      State = state;
      Candidates = candidates;
    }

    public NodeState State { get; }
    public IList<IDeclaredElement> Candidates { get; }
    public IEnumerable<IClrDeclaredElement> NavigatableCandidates => Candidates.OfType<IClrDeclaredElement>().Where(e => e.IsValid());
  }
}
