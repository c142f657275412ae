// Stand-in for the profiling engine's HostXmlUtil, which writes a profiling configuration to XML
// and reads it back. The engine's own schema is not here; this form keeps each part of the
// configuration (info, argument, core options, host parameters) as an element named after its
// class, with the part's public properties as attributes, and reads it back through the
// resurrector, which makes the empty part for an element's name. Properties that have no text form
// (lists of items) are not kept.
using System;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using JetBrains.Profiler.Configuration.Argument;

namespace JetBrains.Profiler.Configuration
{
  public static class HostXmlUtil
  {
    public static string ToXmlString(this IArgument argument) => Part(nameof(ProfileConfiguration.Argument), argument).ToString(SaveOptions.DisableFormatting);

    public static string ToXmlString(this ProfileConfiguration configuration) =>
      new XElement(nameof(ProfileConfiguration),
        Part(nameof(configuration.Info), configuration.Info),
        Part(nameof(configuration.Argument), configuration.Argument),
        Part(nameof(configuration.CoreOptions), configuration.CoreOptions),
        Part(nameof(configuration.HostParameters), configuration.HostParameters)).ToString(SaveOptions.DisableFormatting);

    public static ProfileConfiguration CreateProfileConfiguration(string xml, IHostXmlResurrector resurrector)
    {
      var root = XElement.Parse(xml);
      T Read<T>(string slot, Func<string, T> create) where T : class
      {
        var element = root.Element(slot)?.Elements().FirstOrDefault();
        if (element == null) return null;
        var part = create(element.Name.LocalName);
        foreach (var attribute in element.Attributes())
        {
          var property = part.GetType().GetProperty(attribute.Name.LocalName, BindingFlags.Public | BindingFlags.Instance);
          if (property != null && property.CanWrite)
            property.SetValue(part, TypeDescriptor.GetConverter(property.PropertyType).ConvertFromInvariantString(attribute.Value));
        }
        return part;
      }
      return new ProfileConfiguration
      {
        Info = Read(nameof(ProfileConfiguration.Info), resurrector.CreateEmptyInfoFrom),
        Argument = Read(nameof(ProfileConfiguration.Argument), resurrector.CreateEmptyArgumentFrom),
        CoreOptions = Read(nameof(ProfileConfiguration.CoreOptions), resurrector.CreateEmptyCoreOptionsFrom),
        HostParameters = Read(nameof(ProfileConfiguration.HostParameters), resurrector.CreateEmptyHostParametersFrom)
      };
    }

    private static XElement Part(string slot, object part) =>
      new XElement(slot, part == null ? null : new XElement(part.GetType().Name,
        part.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.CanRead && p.CanWrite && TypeDescriptor.GetConverter(p.PropertyType).CanConvertFrom(typeof(string)))
          .Select(p => new XAttribute(p.Name, TypeDescriptor.GetConverter(p.PropertyType).ConvertToInvariantString(p.GetValue(part)) ?? ""))));
  }
}
