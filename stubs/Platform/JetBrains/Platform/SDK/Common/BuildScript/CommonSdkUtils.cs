// Stand-in for the vendor SDK's CommonSdkUtils: writes the MSBuild props file that a package's
// build folder gives the projects that reference it.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace JetBrains.Platform.SDK.Common.BuildScript
{
  public static class CommonSdkUtils
  {
    /// <summary>A project file of one property group that sets the properties.</summary>
    public static void WritePropsFile(Stream stream, IDictionary<string, string> properties) =>
      new XDocument(new XElement("Project", new XElement("PropertyGroup", properties.Select(p => new XElement(p.Key, p.Value))))).Save(stream);
  }
}
