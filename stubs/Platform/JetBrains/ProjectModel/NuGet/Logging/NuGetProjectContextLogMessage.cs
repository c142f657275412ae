// Stand-in for the vendor platform's NuGetProjectContextLogMessage: a message that NuGet's engine
// wrote while it worked on a project.
namespace JetBrains.ProjectModel.NuGet.Logging
{
  public class NuGetProjectContextLogMessage : NuGetLogMessage
  {
    public NuGetProjectContextLogMessage(NuGetLogLevel level, string text) : base(level, NuGetLogContext.NativeLog, text) { }
  }
}
