/*
 * Declares an application-wide settings key for the Windows Forms designer with two flags, plus
 * lambda accessors for them. A solution component watches the key and dismisses the external
 * toolbox whenever the designer is turned off. An options page under Tools exposes both flags as
 * checkboxes, with a restart note beside the first.
 */
using System;
using System.Linq.Expressions;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using static JetBrains.Application.Settings.WellKnownRootKeys;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Icons.Special.ThemedIcons;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog;
using JetBrains.Application.UI.Options.OptionsDialog.SimpleOptions;
using JetBrains.IDE.UI.Extensions;
using JetBrains.IDE.UI.Options;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model.UIAutomation;
using JetBrains.MelbeTra.Features.WinForms.Designer.Host.Toolbox;

namespace JetBrains.Rider.Backend.Features.Designer.WinForms.Settings
{
  [SettingsKey(typeof(EnvironmentSettings), typeof(Strings), nameof(Strings.WindowsFormsDesignerSettingsSettingDescription))]
  public class WinFormsDesignerSettings
  {
    /// <summary>
    /// Defaults to true, so the designer starts enabled.
    /// </summary>
    [SettingsEntry(true, typeof(Strings), nameof(Strings.WhetherWindowsFormsDesignerIsEnabledSettingDescription))]
    public bool Enabled;
    
    /// <summary>
    /// Defaults to false.
    /// </summary>
    [SettingsEntry(false, typeof(Strings), nameof(Strings.WhetherNavigationToDesignerErrorsViaExceptionPopupIsActiveSettingDescription))]
    public bool IsDesignerExceptionPopupActive;
  }

  public class WinFormsDesignerSettingsExtensions
  {
    /// <summary>
    /// Expression accessors let settings calls name an entry without a string. The watcher reads
    /// Enabled through this field.
    /// </summary>
    public static Expression<Func<WinFormsDesignerSettings, bool>> Enabled = settings => settings.Enabled;
    public static Expression<Func<WinFormsDesignerSettings, bool>> IsDesignerExceptionPopupActive = settings => settings.IsDesignerExceptionPopupActive;
  }
    
  [SolutionComponent]
  public class WinFormsDesignerToolboxWatcher
  {
    public WinFormsDesignerToolboxWatcher(Lifetime lifetime, ISolution solution, [NotNull] ISettingsStore settingsStore)
    {
      // A live context always reflects the current application-wide values, so the read inside the
      // change callback sees the value that was just changed.
      var contextBoundSettingsStoreLive = settingsStore.BindToContextLive(lifetime, ContextRange.ApplicationWide);
      var winFormsDesignerSettingsKey = settingsStore.Schema.GetKey<WinFormsDesignerSettings>();
        
      // Fires on a change to either entry under the key. While Enabled is true it returns at once,
      // so only the disabled state acts. A change to the popup flag while the designer is disabled
      // dismisses the toolbox again.
      contextBoundSettingsStoreLive.AdviseChange(lifetime, winFormsDesignerSettingsKey, () =>
      {
        if (contextBoundSettingsStoreLive.GetValue<WinFormsDesignerSettings, bool>(WinFormsDesignerSettingsExtensions.Enabled))
          return;
          
        // The dismissal is queued through the solution locks instead of running inside the change
        // callback. It is tied to the same lifetime, so queued work ends with the component.
        solution
          .Locks
          .Queue(lifetime, "Disabling Winforms Designer Toolbox Window", () =>
          {
            solution.GetComponent<ExternalDesignerToolboxController>().Dismiss();
          });
      });
    }
  }
  
  [OptionsPage("WinFormsDesignerOptionsPage", "Windows Forms Designer", 
    typeof(SpecialThemedIcons.Placeholder), ParentId = "Tools", NameResourceType = typeof(Strings), NameResourceName = nameof(Strings.WindowsFormsDesignerOptionPageTitle), 
    SearchTags = new []{"winforms", "forms"})]
  public class WinFormsOptionsPage : BeSimpleOptionsPage
  {
    private const string ID = "WinFormsDesignerOptionsPage";
    
    public WinFormsOptionsPage(
      Lifetime lifetime, 
      OptionsPageContext optionsPageContext, 
      OptionsSettingsSmartContext optionsSettingsSmartContext) 
      : base(lifetime, optionsPageContext, optionsSettingsSmartContext, false)
    {
      // Three columns: auto-sized, a filling column, then auto-sized.
      var spanGrid = BeControls.GetSpanGrid("auto,*,auto");

      var enabledCheckbox = WrapControlForDisabled<WinFormsDesignerSettings, bool, BeCheckbox>(
        s => s.Enabled, 
        p => p.GetBeCheckBox(lifetime, Strings.EnableWindowsFormsDesigner_Text));
                
      var restartLabel = Strings.RestartRequired_Text.GetBeLabel().WithCustomTextSize(BeFontSize.Smaller);
      // Disabling the label only shows it greyed out as a hint. It has no effect on the setting.
      restartLabel.Enabled.Value = false;

      spanGrid.AddColumnElementsToNewRow(enabledCheckbox, restartLabel);
      
      var exceptionsCheckbox = WrapControlForDisabled<WinFormsDesignerSettings, bool, BeCheckbox>(
        s => s.IsDesignerExceptionPopupActive, 
        p => p.GetBeCheckBox(lifetime, Strings.EnableDesignerExceptionsNavigation_Text));
      
      // Adds a binding from the exceptions checkbox to the Enabled entry, using the IsChecked
      // style and an identity converter.
      AddBinding<WinFormsDesignerSettings, bool>(exceptionsCheckbox, BindingStyle.IsChecked, s => s.Enabled, x => x);
      
      spanGrid.AddColumnElementToNewRow(exceptionsCheckbox);
      
      // Only the grid is added, so both rows appear through it.
      AddControl(spanGrid);
    }
  }
}
