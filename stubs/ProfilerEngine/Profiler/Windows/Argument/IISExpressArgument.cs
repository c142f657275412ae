// Stand-in for the profiling engine's IISExpressArgument: a web site that the profiler runs in IIS
// Express, with the site's configuration file.
namespace JetBrains.Profiler.Windows.Argument
{
  public class IISExpressArgument : StandaloneArgument
  {
    public string ConfigPath { get; set; }
    public string SiteName { get; set; }
  }
}
