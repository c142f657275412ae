using Mono.Debugging.Autofac;
using Mono.Debugging.Client;

namespace Mono.Debugging.Backend.DFA
{
  /// <summary>
  /// The session's data-flow tracking results. No tracker runs over the debuggee's methods in this
  /// library (its data-flow analysis predicts values and spans, not the methods a call site reaches),
  /// so no location has results and the callers keep to the methods the IL names.
  /// </summary>
  [DebuggerSessionComponent]
  public class DFAManager : IDFAManager
  {
    public IDFATrackerResults GetDFATrackerResults(SourceLocation location) => null;
  }
}
