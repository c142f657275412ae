// Stand-in for the vendor platform's entries of the code style pages: a description with the editor of
// its setting's value, its severity and its child entries.
using System.Collections.Generic;
using JetBrains.Application.Settings.Calculated.Interface;
using JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels.ValueEditors;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels
{
  public class CodeStyleEntry : ICodeStyleEntry
  {
    public CodeStyleEntry(string description, IValueEditorViewModel editor, SeverityItem severity = null, params ICodeStyleEntry[] children)
    {
      Description = description;
      Editor = editor;
      Severity = severity;
      Children = children;
    }

    public string Description { get; }
    public IScalarSetting SettingsEntry => null;
    public IEnumerable<ICodeStyleEntry> Children { get; }
    public IValueEditorViewModel Editor { get; }
    public SeverityItem Severity { get; }
  }
}
