// Stand-in for the memory profiler's standalone application: a value of a workspace whose changes
// are told to its listeners.
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;

namespace JetBrains.dotMemory.Presentation.Standalone.ProfilingSession.Workspace
{
  public class WorkspaceProperty<T>
  {
    private readonly Signal<PropertyChangedEventArgs<T>> myChange = new Signal<PropertyChangedEventArgs<T>>();
    private T myValue;

    public WorkspaceProperty(T value) => myValue = value;

    public ISignal<PropertyChangedEventArgs<T>> Change => myChange;

    public T Value
    {
      get => myValue;
      set
      {
        if (EqualityComparer<T>.Default.Equals(myValue, value)) return;
        var old = myValue;
        myValue = value;
        myChange.Fire(new PropertyChangedEventArgs<T>(true, old, true, value));
      }
    }
  }
}
