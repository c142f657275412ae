// Stand-in for the vendor platform's result of a target that its MSBuild host runs in a session:
// whether it succeeded, and the error it failed with.
namespace JetBrains.Platform.MsBuildHost.Models
{
  public sealed class RdCustomTargetResult
  {
    public RdCustomTargetResult(bool succeeded, string errorMessage)
    {
      Succeeded = succeeded;
      ErrorMessage = errorMessage;
    }

    public bool Succeeded { get; }
    public string ErrorMessage { get; }
  }
}
