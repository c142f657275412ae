// Stand-in for the vendor platform's error or warning of an MSBuild target that a project's load ran:
// the target and task that reported it, and its text.
namespace JetBrains.Platform.MsBuildHost.ProjectModel
{
  public sealed class MsBuildTargetMessage
  {
    public MsBuildTargetMessage(string targetName, string taskName, string message)
    {
      TargetName = targetName;
      TaskName = taskName;
      Message = message;
    }

    public string TargetName { get; }
    public string TaskName { get; }
    public string Message { get; }
    /// <summary>The code of the message, as NETSDK1045.</summary>
    public string Code { get; init; }
    public string ToPresentableText() => Message;
  }
}
