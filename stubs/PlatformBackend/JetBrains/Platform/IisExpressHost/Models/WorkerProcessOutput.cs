// Stand-in for the vendor platform's model of a text that the application in the IIS Express worker wrote.
namespace JetBrains.Platform.IisExpressHost.Models
{
  public sealed class WorkerProcessOutput
  {
    public WorkerProcessOutput(string text, bool isStdErr)
    {
      Text = text;
      IsStdErr = isStdErr;
    }

    public string Text { get; }
    public bool IsStdErr { get; }
  }
}
