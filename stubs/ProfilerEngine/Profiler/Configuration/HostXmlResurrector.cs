// Stand-in for the profiling engine's resurrector of stored configurations: makes the empty part of
// a profiling configuration whose XML element names one of the engine's configuration classes.
using System;
using System.Linq;
using JetBrains.Profiler.Configuration.Argument;
using JetBrains.Profiler.Configuration.HostParameters;
using JetBrains.Profiler.Configuration.Info;
using JetBrains.Profiler.Configuration.Options;

namespace JetBrains.Profiler.Configuration
{
  public sealed class HostXmlResurrector : IHostXmlResurrector
  {
    private static T Create<T>(string name) =>
      (T)Activator.CreateInstance(typeof(HostXmlResurrector).Assembly.GetTypes()
        .Single(type => type.Name == name && typeof(T).IsAssignableFrom(type) && !type.IsAbstract));

    public IHostParameters CreateEmptyHostParametersFrom(string name) => Create<IHostParameters>(name);
    public IArgument CreateEmptyArgumentFrom(string name) => Create<IArgument>(name);
    public IInfo CreateEmptyInfoFrom(string name) => Create<IInfo>(name);
    public ICoreOptions CreateEmptyCoreOptionsFrom(string name) => Create<ICoreOptions>(name);
    public IHostOptions CreateEmptyHostOptionsFrom(string name) => Create<IHostOptions>(name);
  }
}
