// Stand-in for the vendor platform's result of preparing a process's start: the start info, or
// why it cannot be started.
using System;

namespace JetBrains.Application.Processes
{
  public sealed class JetProcessStartInfoPatchResult
  {
    private readonly JetProcessStartInfo myStartInfo;
    private readonly string myError;

    private JetProcessStartInfoPatchResult(JetProcessStartInfo startInfo, string error)
    {
      myStartInfo = startInfo;
      myError = error;
    }

    public static JetProcessStartInfoPatchResult Success(JetProcessStartInfo startInfo) => new JetProcessStartInfoPatchResult(startInfo, null);
    public static JetProcessStartInfoPatchResult Failure(string error) => new JetProcessStartInfoPatchResult(null, error);

    public JetProcessStartInfo GetPatchedInfoOrThrow() => myStartInfo ?? throw new InvalidOperationException(myError);
  }
}
