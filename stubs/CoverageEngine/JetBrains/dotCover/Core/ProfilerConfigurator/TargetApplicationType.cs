// Stand-in for the coverage core's kinds of application that a configuration covers: a program
// that is started, or a web application of the web server.
namespace JetBrains.dotCover.Core.ProfilerConfigurator
{
  public enum TargetApplicationType
  {
    Standalone,
    Iis
  }
}
