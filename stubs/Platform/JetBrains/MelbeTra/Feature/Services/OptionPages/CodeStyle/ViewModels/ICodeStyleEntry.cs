// Stand-in for the vendor platform's ICodeStyleEntry: an entry of a code style options page, the
// setting it edits (if any), the editor of its value and its severity (if any) and its child entries.
using System.Collections.Generic;
using JetBrains.Application.Settings.Calculated.Interface;
using JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels.ValueEditors;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels
{
  public interface ICodeStyleEntry
  {
    string Description { get; }
    IScalarSetting SettingsEntry { get; }
    IEnumerable<ICodeStyleEntry> Children { get; }
    IValueEditorViewModel Editor { get; }
    SeverityItem Severity { get; }
  }
}
