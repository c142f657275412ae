// The test IDE's side of the protocol changes its models on the test IDE's scheduler thread: the
// tests read them there, so that a wait or an assert never meets a map or list being changed.
internal static class IdeThread
{
  internal static T OnIde<T>(this JetBrains.Collections.Viewable.IScheduler ide, System.Func<T> read)
  {
    var value = new System.Threading.Tasks.TaskCompletionSource<T>();
    ide.Queue(() =>
    {
      try { value.SetResult(read()); }
      catch (System.Exception e) { value.SetException(e); }
    });
    return value.Task.Result;
  }
}
