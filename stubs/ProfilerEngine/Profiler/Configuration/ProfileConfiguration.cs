// Stand-in for the profiling engine's ProfileConfiguration: what a profiling session profiles
// (its argument and host parameters) and how (its info and core options).
using JetBrains.Profiler.Configuration.Argument;
using JetBrains.Profiler.Configuration.HostParameters;
using JetBrains.Profiler.Configuration.Info;
using JetBrains.Profiler.Configuration.Options;

namespace JetBrains.Profiler.Configuration
{
  public class ProfileConfiguration
  {
    public IInfo Info { get; set; }
    public IArgument Argument { get; set; }
    public ICoreOptions CoreOptions { get; set; }
    public IHostParameters HostParameters { get; set; }
    public IHostOptions HostOptions { get; set; }

    /// <summary>A copy whose parts are new objects, made through the configuration's stored form.</summary>
    public ProfileConfiguration Clone() => HostXmlUtil.CreateProfileConfiguration(this.ToXmlString(), new HostXmlResurrector());
  }
}
