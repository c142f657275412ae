// Stand-in for the vendor platform's HostInfo: the details of the program that hosts the shell,
// taken from its entry assembly.
using JetBrains.Application.BuildScript;
using System.Reflection;
using JetBrains.Application.Parts;

namespace JetBrains.Application.Environment
{
  [ShellComponent]
  public class HostInfo
  {
    public HostInfo()
    {
      var entry = Assembly.GetEntryAssembly();
      Details = new ApplicationHostDetails(entry?.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? "", entry?.GetName().Name ?? "Host");
    }

    private HostInfo(ApplicationHostDetails details)
    {
      Details = details;
    }

    /// <summary>The details of a host of the given name, of the entry assembly's company.</summary>
    public static HostInfo CreateForCurrentWave(string hostName) =>
      new HostInfo(new ApplicationHostDetails(Assembly.GetEntryAssembly()?.GetCustomAttribute<AssemblyCompanyAttribute>()?.Company ?? "", hostName));

    public ApplicationHostDetails Details { get; }
  }
}
