// Stand-in for the vendor platform's preparation of a process's start. A managed program
// (`Name.exe`, whose `Name.dll` lies beside it) that is to run on the IDE's own runtime is started
// as that assembly under the .NET host that runs the IDE, with the request's environment. No .NET
// Framework runs here: a program of the product named `Name.exe` that is not on this machine, but
// whose build for .NET (`Name.dll`) lies beside it, runs as that assembly too.
using System;
using System.IO;
using JetBrains.Util;

namespace JetBrains.Application.Processes
{
  [ShellComponent]
  public class ShellProcessStartInfoPatcher : IShellProcessStartInfoPatcher
  {
    public JetProcessStartInfoPatchResult Patch(JetProcessStartInfo startInfo, JetProcessRuntimeRequest request)
    {
      request.Environment?.Apply(startInfo.Environment);
      var assembly = Path.ChangeExtension(startInfo.FileName, ".dll");
      if (!request.IsInternalRuntime && (File.Exists(startInfo.FileName) || Path.GetExtension(startInfo.FileName) != ".exe" || !File.Exists(assembly)))
        return JetProcessStartInfoPatchResult.Success(startInfo);
      if (!File.Exists(assembly)) return JetProcessStartInfoPatchResult.Failure($"No managed program {assembly}");
      var host = System.Environment.ProcessPath;
      if (host == null || !Path.GetFileNameWithoutExtension(host).Equals("dotnet", StringComparison.OrdinalIgnoreCase)) host = "dotnet";
      startInfo.Arguments = CommandLineUtil.QuoteIfNeeded(assembly) + (string.IsNullOrEmpty(startInfo.Arguments) ? "" : " " + startInfo.Arguments);
      startInfo.FileName = host;
      return JetProcessStartInfoPatchResult.Success(startInfo);
    }
  }
}
