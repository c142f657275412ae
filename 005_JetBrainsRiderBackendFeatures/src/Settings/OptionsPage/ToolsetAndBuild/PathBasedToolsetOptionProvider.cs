/*
 * Keeps a toolset path selection in sync with a string setting picked by an expression. The
 * constructor chooses the initial selection from the stored value. If there is no match, it falls
 * back to the first listed toolset or to a custom entry. It then subscribes UpdateSettings so
 * later selections are written back.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Linq.Expressions;
using JetBrains.Annotations;
using JetBrains.Application.Components;
using JetBrains.Application.Settings;
using JetBrains.Application.UI.Options.OptionPageSchema;
using JetBrains.DataFlow;
using JetBrains.Diagnostics;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.BuildTools;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Options.Toolsets;
using JetBrains.UI.RichText;
using JetBrains.Util;
using JetBrains.Lifetimes;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.ToolsetAndBuild
{
  public class PathBasedToolsetOptionProvider : ToolsetOptionProviderBase
  {
    readonly IContextBoundSettingsStore mySettingsStore;
    readonly Expression<System.Func<BuildToolSettings, string>> mySettingExpression;

    public PathBasedToolsetOptionProvider(Lifetime lifetime, IContextBoundSettingsStore optionsSettingsSmartContext,
      IReadOnlyCollection<ToolsetOptionValue> toolsetList, Expression<System.Func<BuildToolSettings, string>> settingExpression, string label) : base(lifetime, label)
    {
      mySettingsStore = optionsSettingsSmartContext;
      mySettingExpression = settingExpression;

      // Duplicate values are added once. The matching below still scans the original list.
      AllPossibleValues.AddRange(toolsetList.Distinct());
      var initialValueInSettings = FileSystemPath.TryParse(mySettingsStore.GetValue(mySettingExpression));
      // Only path-carrying entries can match, and they match by path equality with the stored
      // setting.
      var matchedToolset = toolsetList.FirstOrDefault(t => t is ToolsetOptionValueWithPath withPath && withPath.Path == initialValueInSettings);
      if (matchedToolset == null)
      {
        // Nothing is stored, so the first detected toolset is used. With an empty list, a red "Not
        // set" custom entry is used, and it is not added to the choices.
        if (initialValueInSettings.IsEmpty)
        {
          var toolset = toolsetList.FirstOrDefault();
          if (toolset == null)
          {
            Custom.Value = GetCustomToolset();
            toolset = Custom.Value;
          }

          Current.SetValue(toolset);
        }
        else
        {
          // A stored path that no detected toolset has is kept as a custom entry and added to the
          // choices, so it stays selectable.
          Custom.Value = GetCustomToolset(initialValueInSettings);
          AllPossibleValues.Add(Custom.Value);
          Current.SetValue(Custom.Value);
        }
      }
      else
      {
        Current.SetValue(matchedToolset);
      }

      // This is registered only after the initial selection is set, so that selection does not
      // cause a write.
      Current.Change.Advise_NoAcknowledgement(lifetime, UpdateSettings);
    }

    private void UpdateSettings()
    {
      var settingsValueWithSharedSpaces = FileSystemPath.TryParse(mySettingsStore.GetValue(mySettingExpression));
      // NotNull throws if the selection is not path-based.
      var newValueWithSharedSpaces = (Current.Value as ToolsetOptionValueWithPath).NotNull("Current.Value.OptionValue to ToolsetOptionValueWithPath");
      // The write is skipped when the stored path already equals the selected one. For example,
      // reselecting the stored toolset writes nothing.
      if (settingsValueWithSharedSpaces == newValueWithSharedSpaces.Path) return;
      mySettingsStore.SetValue(mySettingExpression, newValueWithSharedSpaces.Path.FileAccessPath);
    }

    public sealed override ToolsetOptionValueWithPath GetCustomToolset(FileSystemPath value = null)
    {
      var valueAsString = value?.FullPath ?? "Not set";
      // Gray means an absolute path to an existing file. A null, relative or missing path is red.
      var color = (value?.IsAbsolute == true && value.ExistsFile
        ? Color.Gray
        : Color.Red);

      return ToolsetOptionValueWithPath.Create(new RichText("Custom").Append(" - " + valueAsString, TextStyle.FromForeColor(color)), value);
    }
  }
}
