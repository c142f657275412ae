using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Mono.Debugging.Client.Breakpoints
{
  /// <summary>A break event the user set, with its bindings in the debuggee, the failures of binding it and its hits.</summary>
  public sealed class BreakEventInfo<TModule>
  {
    private readonly object myLock = new();
    private readonly List<IBindingBreakEvent<TModule>> myBindings = new();
    private readonly List<InsertionResult<TModule>> myFailures = new();
    private int myHitCount;

    public BreakEventInfo([NotNull] BreakEvent breakEvent) => BreakEvent = breakEvent;

    [NotNull] public BreakEvent BreakEvent { get; }

    [NotNull]
    public IReadOnlyList<IBindingBreakEvent<TModule>> Bindings
    {
      get { lock (myLock) return myBindings.ToList(); }
    }

    /// <summary>The failures of the last attempts to bind it; empty once it is bound.</summary>
    [NotNull]
    public IReadOnlyList<InsertionResult<TModule>> Failures
    {
      get { lock (myLock) return myFailures.ToList(); }
    }

    public bool IsBound
    {
      get { lock (myLock) return myBindings.Count > 0; }
    }

    public int HitCount => myHitCount;

    public int IncrementHitCount() => System.Threading.Interlocked.Increment(ref myHitCount);

    /// <summary>Adds the results of binding it; a binding equal to one it has is not added twice.</summary>
    public void AddResults([NotNull] IEnumerable<InsertionResult<TModule>> results)
    {
      lock (myLock)
      {
        foreach (var result in results)
        {
          if (result.Binding == null)
            myFailures.Add(result);
          else if (!myBindings.Any(x => x.Equals(result.Binding)))
            myBindings.Add(result.Binding);
        }
        if (myBindings.Count > 0)
          myFailures.Clear();
      }
    }

    /// <summary>Forgets the bindings in the module (it was unloaded); whether any was left.</summary>
    public bool RemoveBindings([NotNull] TModule module)
    {
      lock (myLock)
      {
        myBindings.RemoveAll(x => x.ModuleEquals(module));
        return myBindings.Count > 0;
      }
    }

    public bool HasBinding([NotNull] IDebuggerBreakEvent debuggerBreakEvent)
    {
      lock (myLock)
        return myBindings.Any(x => x.DebuggerBreakEvent.Equals(debuggerBreakEvent));
    }
  }
}
