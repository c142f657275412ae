// Stand-in for the vendor platform's JetProcessStartInfo: how a process is to be started.
using System.Collections.Generic;
using System.Diagnostics;

namespace JetBrains.Application.Processes
{
  public sealed class JetProcessStartInfo
  {
    public string FileName { get; set; }
    public string Arguments { get; set; }
    public string WorkingDirectory { get; set; }
    public bool CreateNoWindow { get; set; }
    public bool UseShellExecute { get; set; }
    public IDictionary<string, string> Environment { get; } = new Dictionary<string, string>();

    public static JetProcessStartInfo CopyFrom(ProcessStartInfo startInfo)
    {
      var result = new JetProcessStartInfo
      {
        FileName = startInfo.FileName,
        Arguments = startInfo.Arguments,
        WorkingDirectory = startInfo.WorkingDirectory,
        CreateNoWindow = startInfo.CreateNoWindow,
        UseShellExecute = startInfo.UseShellExecute
      };
      foreach (var variable in startInfo.Environment) result.Environment[variable.Key] = variable.Value;
      return result;
    }

    public ProcessStartInfo ToProcessStartInfo()
    {
      var result = new ProcessStartInfo(FileName, Arguments)
      {
        WorkingDirectory = WorkingDirectory ?? "",
        CreateNoWindow = CreateNoWindow,
        UseShellExecute = UseShellExecute
      };
      result.Environment.Clear();
      foreach (var variable in Environment) result.Environment[variable.Key] = variable.Value;
      return result;
    }
  }
}
