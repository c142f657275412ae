// Stand-in for the vendor platform's IEditorConfigSchema: the EditorConfig properties that the
// settings' keys are written as (their aliases, descriptions and values).
using System.Collections.Generic;
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Psi.EditorConfig
{
  public interface IEditorConfigSchema
  {
    IEnumerable<IEditorConfigPropertyInfo> GetAllProperties();
    IEnumerable<IEditorConfigPropertyInfo> GetPropertiesForSettingsEntry(SettingsScalarEntry entry);
    IDictionary<SettingsKey, string> GetSettingsKeyToEditorConfigAlias();
  }
}
