/*
 * Describes profiling templates and finds them by id: each TemplateEntry ties an id, name, icon
 * and tree node type to a builder for its info object. Templates.All is taken from
 * ConfigurationsStore.Templates when the class is initialized.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using JetBrains.Profiler.Configuration.Info;
using JetBrains.Profiler.Configuration.Settings;
using JetBrains.Rider.Impl;
using JetBrains.Rider.Model;
using JetBrains.UI.Icons;

namespace JetBrains.Profiler.Configurations
{
  public struct TemplateEntry
  {
    public readonly TemplateId Id;
    public readonly string Name;
    public readonly IconId IconId;
    public readonly Type NodeType;
    public readonly Func<IInfo> InfoBuilder;

    /// <summary>
    /// Guid.Parse throws FormatException if the string is not a valid GUID.
    /// </summary>
    public TemplateEntry([Localizable(false)] string guid, string name, IconId iconId, Type nodeType, Func<IInfo> infoBuilder)
    {
      Id = new TemplateId(Guid.Parse(guid));
      Name = name;
      IconId = iconId;
      NodeType = nodeType;
      InfoBuilder = infoBuilder;
    }
  }

  public static class Templates
  {
    public static IEnumerable<TemplateEntry> All = ConfigurationsStore.Templates;
    
    
    /// <summary>
    /// With no match this returns default(TemplateEntry), whose NodeType is null; First instead
    /// throws InvalidOperationException.
    /// </summary>
    public static TemplateEntry FirstOrDefault(this TemplateId templateId)
    {
      return All.FirstOrDefault(template => template.Id.Equals(templateId));
    }
    
    public static TemplateEntry First(TemplateId templateId)
    {
      return All.First(template => template.Id.Equals(templateId));
    }
  }
}
