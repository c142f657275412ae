// Stand-in for the vendor platform's DevenvHostDiscovery: the Visual Studio installations of this
// machine (where the setup configuration that Visual Studio's installer writes lists them; none
// elsewhere).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace JetBrains.Util.DevEnv
{
  public static class DevenvHostDiscovery
  {
    /// <summary>The folders of the installed instances.</summary>
    public static IEnumerable<string> EnumInstalledVs()
    {
      if (!OperatingSystem.IsWindows()) return Array.Empty<string>();
      var instances = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Microsoft", "VisualStudio", "Packages", "_Instances");
      return Directory.Exists(instances) ? Directory.GetDirectories(instances) : Array.Empty<string>();
    }
  }
}
