// Stand-in for the profiling engine's IHostXmlResurrector: makes the empty objects of a stored
// profiling configuration from their XML element names, to be filled from the stored XML.
using JetBrains.Profiler.Configuration.Argument;
using JetBrains.Profiler.Configuration.HostParameters;
using JetBrains.Profiler.Configuration.Info;
using JetBrains.Profiler.Configuration.Options;

namespace JetBrains.Profiler.Configuration
{
  public interface IHostXmlResurrector
  {
    IHostParameters CreateEmptyHostParametersFrom(string name);
    IArgument CreateEmptyArgumentFrom(string name);
    IInfo CreateEmptyInfoFrom(string name);
    ICoreOptions CreateEmptyCoreOptionsFrom(string name);
    IHostOptions CreateEmptyHostOptionsFrom(string name);
  }
}
