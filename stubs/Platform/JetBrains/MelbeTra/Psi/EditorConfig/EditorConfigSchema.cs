// Stand-in for the vendor platform's EditorConfig schema: the platform gathers it from the settings
// keys of the languages' formatters and code styles, which the stand-in code model has none of, so
// it holds no property.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Psi.EditorConfig
{
  [ShellComponent]
  public class EditorConfigSchema : IEditorConfigSchema
  {
    private readonly List<IEditorConfigPropertyInfo> myProperties = new List<IEditorConfigPropertyInfo>();

    public IEnumerable<IEditorConfigPropertyInfo> GetAllProperties() => myProperties;

    public IEnumerable<IEditorConfigPropertyInfo> GetPropertiesForSettingsEntry(SettingsScalarEntry entry) =>
      myProperties.Where(property => property.Entries.Any(pair => Equals(pair.First.SettingIndex, entry)));

    public IDictionary<SettingsKey, string> GetSettingsKeyToEditorConfigAlias() => new Dictionary<SettingsKey, string>();
  }
}
