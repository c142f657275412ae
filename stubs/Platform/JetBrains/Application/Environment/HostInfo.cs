// Stand-in for the vendor platform's HostInfo: the details of the program that hosts the shell,
// taken from its entry assembly.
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

    public ApplicationHostDetails Details { get; }
  }
}
