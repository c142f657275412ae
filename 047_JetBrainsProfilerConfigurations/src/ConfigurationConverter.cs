/*
 * Converts a ConfigurationEntry to and from one flat string holding the template id, the
 * configuration id, the name and the profile configuration's XML, joined by a three-character
 * delimiter. The instance methods From and To wrap the static Deserialize and Serialize. From
 * supplies the resurrector given at construction, which Deserialize passes to HostXmlUtil to
 * rebuild the configuration from its XML. Deserialize reads the fields back by index in the same
 * order Serialize writes them.
 */
using System;
using System.ComponentModel;
using System.Text;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Windows.Argument;
using JetBrains.Profiler.Windows.HostParameters;

namespace JetBrains.Profiler.Configurations
{
  public class ConfigurationConverter
  {
    private readonly IHostXmlResurrector myHostXmlResurrector;
    public ConfigurationConverter(IHostXmlResurrector hostXmlResurrector)
    {
      myHostXmlResurrector = hostXmlResurrector;
    }

    /// <summary>
    /// Split takes a string array, so the delimiter is wrapped once here. Referring to the const
    /// declared below is fine, because a const is a compile-time value and is not initialized in
    /// textual order.
    /// </summary>
    private static readonly string[] ourDelimiterArray = [Delimiter];
    private const string Delimiter = "~|~";

    public ConfigurationEntry From(string arg)
    {
      return Deserialize(arg, myHostXmlResurrector);
    }

    public string To(ConfigurationEntry arg)
    {
      return Serialize(arg);
    }

    public static ConfigurationEntry Deserialize(string arg, IHostXmlResurrector hostXmlResurrector)
    {
      // With StringSplitOptions.None, empty pieces keep their slot, so an empty name still lands
      // at index 2. For example, "a~|~b~|~~|~x" splits into "a", "b", "" and "x". Guid.Parse
      // throws FormatException if either of the first two parts is not a GUID.
      var outerParts = arg.Split(ourDelimiterArray, StringSplitOptions.None);
      var templateGuid = Guid.Parse(outerParts[0]);
      var configGuid = Guid.Parse(outerParts[1]);
      var configName = outerParts[2];
      var configuration = HostXmlUtil.CreateProfileConfiguration(outerParts[3], hostXmlResurrector);

      return new ConfigurationEntry(templateGuid, configGuid, configName, configuration);
    }

    [Localizable(false)]
    public static string Serialize(ConfigurationEntry arg)
    {
      var stringBuilder = new StringBuilder();
      // Interpolating a Guid uses its default hyphenated format, which Guid.Parse in Deserialize
      // accepts. The XML is appended last with no trailing delimiter, which matches index 3 on the
      // read side.
      stringBuilder.Append($"{arg.TemplateId.Id}{Delimiter}");
      stringBuilder.Append($"{arg.ConfigurationId.Id}{Delimiter}");
      stringBuilder.Append($"{arg.Name.Value}{Delimiter}");
      stringBuilder.Append($"{HostXmlUtil.ToXmlString(arg.Configuration)}");

      return stringBuilder.ToString();
    }
  }
}
