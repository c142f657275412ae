// Stand-in for the coverage core's configuration of an application to cover, as the profiler
// configurator keeps it among the recent ones: the kind of application, its executable, arguments
// and working folder. Serialize writes its fields escaped (so the text holds no '|') and separated
// by ';'.
using System;
using System.Linq;

namespace JetBrains.dotCover.Core.ProfilerConfigurator
{
  public sealed record CoverageConfiguration(string ApplicationType, string Executable, string Arguments, string WorkingDirectory)
  {
    public string Serialize() =>
      string.Join(";", new[] { ApplicationType, Executable, Arguments, WorkingDirectory }.Select(f => Uri.EscapeDataString(f ?? "")));
  }
}
