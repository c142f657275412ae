// Stand-in for the vendor platform's ConfigurableSeverityHighlightingAttribute: marks a highlighting whose severity the
// settings give, by the id of its severity and its languages.
using System;

namespace JetBrains.MelbeTra.Feature.Services.Daemon
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class ConfigurableSeverityHighlightingAttribute : Attribute
  {
    public ConfigurableSeverityHighlightingAttribute(string configurableSeverityId, string languages)
    {
      ConfigurableSeverityId = configurableSeverityId;
      Languages = languages;
    }

    public string ConfigurableSeverityId { get; }
    public string Languages { get; }
  }
}
