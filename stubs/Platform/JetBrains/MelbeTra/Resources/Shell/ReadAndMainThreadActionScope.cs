// Stand-in for the vendor platform's scope of a read action that may go on with a write action on
// the main thread: the read ends with nothing more to do, or with the write action.
using System;

namespace JetBrains.MelbeTra.Resources.Shell
{
  public sealed class ReadAndMainThreadActionScope
  {
    public sealed class Next
    {
      internal Next(Action action) => Action = action;
      public Action Action { get; }
    }

    public Next Nothing() => new Next(null);

    public Next WriteAction(Action action) => new Next(action);
  }
}
