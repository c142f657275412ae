/*
 * Bundles the two ids, an observable name and the profile configuration into one value. The
 * constructor wraps the raw Guids into typed ids and puts the name into a named Property.
 */
using System;
using JetBrains.Annotations;
using JetBrains.DataFlow;
using JetBrains.Profiler.Configuration;
using JetBrains.Profiler.Windows.HostParameters;
using JetBrains.Rider.Model;

namespace JetBrains.Profiler.Configurations
{
  public struct ConfigurationEntry
  {
    public TemplateId TemplateId;
    public ConfigurationId ConfigurationId;
    public IProperty<string> Name;
    public ProfileConfiguration Configuration;

    public ConfigurationEntry([NotNull] Guid templateId, [NotNull] Guid configurationId, [NotNull] string name,
                              [NotNull] ProfileConfiguration configuration)
    {
      TemplateId = new TemplateId(templateId);
      ConfigurationId = new ConfigurationId(configurationId);
      // Because this is a struct holding a reference field, copies of an entry share this same
      // Property instance, so a name change made through one copy shows in every copy.
      Name = new Property<string>(nameof(ConfigurationEntry) + "." + nameof(Name), name);
      Configuration = configuration;
    }
  }
}
