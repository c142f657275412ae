using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using Xunit;

public class TaskProxyTests
{
  // In `dotnet msbuild`, the proxy loads the task class that the solution built, hands it the
  // files as parameters, returns its items to MSBuild, and passes on its log: a plain line as a
  // message, a canonical warning as an MSBuild warning with its file and position.
  [Fact]
  public void RunsASolutionBuiltTaskInMSBuild()
  {
    var example = typeof(TaskProxyTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().Single(x => x.Key == "TaskProxyExample").Value;
    var folder = Directory.CreateTempSubdirectory().FullName;
    var three = Path.Combine(folder, "three.txt");
    var empty = Path.Combine(folder, "empty.txt");
    File.WriteAllLines(three, new[] { "a", "b", "c" });
    File.WriteAllText(empty, "");

    var start = new ProcessStartInfo("dotnet", new[] { "msbuild", "-restore", "-nodeReuse:false", "-v:n", example, $"-p:CountFiles=\"{three};{empty}\"" })
      { RedirectStandardOutput = true };
    using var msbuild = Process.Start(start)!;
    var output = msbuild.StandardOutput.ReadToEnd();
    Assert.True(msbuild.WaitForExit(300_000));

    Assert.True(msbuild.ExitCode == 0, output);
    Assert.Contains($"Counted 3 lines in {three}", output);
    Assert.Contains("three.txt: 3 lines", output);
    Assert.Contains("empty.txt: 0 lines", output);
    Assert.Contains($"{empty}(1,1): warning LC0001: the file is empty", output);
  }
}
