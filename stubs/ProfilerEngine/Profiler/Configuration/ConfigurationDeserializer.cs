// Stand-in for the profiling engine's ConfigurationDeserializer: reads a stored profiling
// configuration back from its XML (HostXmlUtil's form); what cannot be read is logged and gives none.
using System;
using JetBrains.Application;
using JetBrains.Util;

namespace JetBrains.Profiler.Configuration
{
  [ShellComponent]
  public class ConfigurationDeserializer
  {
    private readonly ILogger myLogger;

    public ConfigurationDeserializer(ILogger logger) { myLogger = logger; }

    public ProfileConfiguration TryDeserializeProfileConfiguration(string xml)
    {
      if (string.IsNullOrEmpty(xml)) return null;
      try
      {
        return HostXmlUtil.CreateProfileConfiguration(xml, new HostXmlResurrector());
      }
      catch (Exception e)
      {
        myLogger.LogExceptionSilently(e);
        return null;
      }
    }
  }
}
