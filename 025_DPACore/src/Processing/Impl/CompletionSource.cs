using JetBrains.DataFlow;

namespace DPA.Core.Processing.Impl
{
  /// <summary>The names of the processes analysed in a processing scope, each once.</summary>
  public class CompletionSource : ICompletionSource
  {
    private readonly ListEvents<string> myLaunchedProcesses = new ListEvents<string>("LaunchedProcesses");

    public IReadonlyCollectionEvents<string> LaunchedProcesses => myLaunchedProcesses;

    public void ProcessLaunched(string processName)
    {
      if (!string.IsNullOrEmpty(processName) && !myLaunchedProcesses.Contains(processName))
        myLaunchedProcesses.Add(processName);
    }
  }
}
