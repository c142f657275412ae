// Stand-in for the vendor platform's StoredTemplatesProvider: the templates that the settings hold,
// read from the default settings' layers (the entries under /Default/PatternsAndTemplates/LiveTemplates/Template/=<id>/),
// and the quick lists of file templates that the layers set up.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Implementation;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope;
using JetBrains.MelbeTra.Feature.Services.LiveTemplates.Templates;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Settings
{
  [ShellComponent]
  public class StoredTemplatesProvider
  {
    private const string Prefix = "/Default/PatternsAndTemplates/LiveTemplates/Template/=";
    private readonly DefaultSettingsLayers myLayers;
    private readonly Lazy<IReadOnlyList<Template>> myTemplates;

    public StoredTemplatesProvider(DefaultSettingsLayers layers)
    {
      myLayers = layers;
      myTemplates = new Lazy<IReadOnlyList<Template>>(Read);
    }

    public IReadOnlyList<Template> Templates => myTemplates.Value;

    /// <summary>Fires when the stored templates change; the default layers that they are read from do not.</summary>
    public JetBrains.DataFlow.ISimpleSignal ChangedSignal { get; } = new JetBrains.DataFlow.SimpleSignal("StoredTemplatesChanged");

    /// <summary>The templates offered in a scope of the type.</summary>
    public IEnumerable<Template> TemplatesOf(ITemplateScopePoint scope) =>
      Templates.Where(template => template.ScopeTypes.Contains(scope.GetType().Name));

    /// <summary>The entries of the main scope's quick list, in their positions: each the template's id and the entry's name.</summary>
    public IReadOnlyList<(Guid TemplateId, string Name, int Position)> QuickList(IMainScopePoint point)
    {
      var quickList = SettingsSchema.Instance.GetIndexedKey<QuickListSettings>();
      var entries = SettingsSchema.Instance.GetIndexedKey<EntrySettings>();
      return myLayers.MountPoints.SelectMany(layer => layer.EnumIndexedKeys(entries))
        .Where(entry => entry.Indices.TryGetValue(quickList, out var list) && Equals(list, new GuidIndex(point.QuickListUID)))
        .Select(entry => (((GuidIndex)entry.Indices[entries]).Guid, ((EntrySettings)entry.Value).EntryName, ((EntrySettings)entry.Value).Position))
        .OrderBy(entry => entry.Position).ToList();
    }

    private IReadOnlyList<Template> Read()
    {
      var templates = new Dictionary<Guid, Template>();
      foreach (var (path, value) in myLayers.MountPoints.SelectMany(layer => layer.Entries))
      {
        if (!path.StartsWith(Prefix, StringComparison.Ordinal)) continue;
        var parts = path.Substring(Prefix.Length).Split('/');
        if (!Guid.TryParse(parts[0], out var id)) continue;
        if (!templates.TryGetValue(id, out var template)) templates[id] = template = new Template(id);
        switch (parts.Length > 1 ? parts[1] : "")
        {
          case "Shortcut": template.Shortcut = value; break;
          case "Description": template.Description = value; break;
          case "Text": template.Text = value; break;
          case "Image": template.Image = value; break;
          case "UITag": template.UITag = value; break;
          case "Applicability" when parts.Length > 2: template.Applicability.Add(parts[2].TrimStart('=')); break;
          case "Scope" when parts.Length > 3 && parts[2].StartsWith("=") && parts[3] == "Type": template.ScopeTypes.Add(value); break;
          case "CustomProperties" when parts.Length > 2: template.CustomProperties[parts[2].TrimStart('=')] = value; break;
        }
      }
      return templates.Values.OrderBy(template => template.Shortcut, StringComparer.Ordinal).ToList();
    }
  }
}
