// Stand-in for the vendor platform's JetNugetTargetFramework: a target framework that the entries
// of a package are filtered by.
using System.Runtime.Versioning;

namespace JetBrains.Util.Storage.Packages
{
  public sealed class JetNugetTargetFramework
  {
    private JetNugetTargetFramework(FrameworkName frameworkName) => FrameworkName = frameworkName;

    public FrameworkName FrameworkName { get; }

    public static JetNugetTargetFramework Custom(FrameworkName frameworkName) => new JetNugetTargetFramework(frameworkName);
  }
}
