// Stand-in for the profiling engine's reading of a profiling configuration from its stored XML
// form (the form HostXmlUtil writes); this machine's host is the only one the host manager knows.
using System.Xml;
using JetBrains.Profiler.Host;

namespace JetBrains.Profiler.Configuration
{
  public static class ProfileConfigurationXmlEx
  {
    public static void ReadFromXml(this ProfileConfiguration configuration, IHostManager hostManager, XmlElement element)
    {
      var read = HostXmlUtil.CreateProfileConfiguration(element.OuterXml, new HostXmlResurrector());
      configuration.Info = read.Info;
      configuration.Argument = read.Argument;
      configuration.CoreOptions = read.CoreOptions;
      configuration.HostParameters = read.HostParameters;
    }
  }
}
