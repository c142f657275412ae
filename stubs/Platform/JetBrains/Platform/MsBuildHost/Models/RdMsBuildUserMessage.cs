// Stand-in for the vendor platform's RdMsBuildUserMessage of its MSBuild host: a message of MSBuild
// as the user reads it.
namespace JetBrains.Platform.MsBuildHost.Models
{
  public sealed class RdMsBuildUserMessage
  {
    public RdMsBuildUserMessage(string message)
    {
      Message = message;
    }

    public string Message { get; }
  }
}
