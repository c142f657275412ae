// Stand-in for the vendor platform's ICodeStyleEntry: an entry of a code style options page, the
// setting it edits (if any) and its child entries.
using System.Collections.Generic;
using JetBrains.Application.Settings.Calculated.Interface;

namespace JetBrains.MelbeTra.Feature.Services.OptionPages.CodeStyle.ViewModels
{
  public interface ICodeStyleEntry
  {
    string Description { get; }
    IScalarSetting SettingsEntry { get; }
    IEnumerable<ICodeStyleEntry> Children { get; }
  }
}
