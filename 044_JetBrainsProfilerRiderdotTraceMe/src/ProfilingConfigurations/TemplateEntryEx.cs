using JetBrains.IDE.UI;
using JetBrains.Profiler.Configurations;
using JetBrains.Rider.Model;

namespace JetBrains.Profiler.Rider.dotTraceMemoryPlugin.ProfilingConfigurations
{
  public static class TemplateEntryEx
  {
    /// <summary>The template as the IDE offers it: its id, name and icon.</summary>
    public static TemplateView ToView(this TemplateEntry template, IconHostBase iconHost) =>
      new TemplateView(template.Id, template.Name, iconHost.Transform(template.IconId));
  }
}
