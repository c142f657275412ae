#pragma warning disable 1591

namespace JetBrains.Rider.PMC.Plugin.Resources {
  using System;

  
  /// <summary>
  ///   A strongly-typed resource class, for looking up localized strings, etc.
  /// </summary>
  // MelbeTra disable InconsistentNaming
  [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
  public static class Strings {
    private static readonly global::JetBrains.Util.ILogger ourLog = global::JetBrains.Util.Logging.Logger.GetLogger("JetBrains.Rider.PMC.Plugin.Resources.Strings");
    
    private static global::System.Lazy<global::JetBrains.Application.I18n.JetResourceManager> ourResourceManager = null;

    static Strings() {
      global::JetBrains.Application.I18n.CultureContextComponent.Instance.Change.Advise(global::JetBrains.Lifetimes.Lifetime.Eternal, (global::JetBrains.DataFlow.PropertyChangedEventArgs<global::JetBrains.Application.I18n.CultureContextComponent> args) => {
          var instance = args.HasNew ? args.New : null;
          if (instance != null)
          {
            ourResourceManager = new global::System.Lazy<global::JetBrains.Application.I18n.JetResourceManager>(() => instance.CreateResourceManager("JetBrains.Rider.PMC.Plugin.Resources.Strings", typeof(Strings).Assembly));
          }
          else
          {
            ourResourceManager = null;
          }
        });
    }

    [global::System.ComponentModel.EditorBrowsable(global::System.ComponentModel.EditorBrowsableState.Advanced)]
    public static global::JetBrains.Application.I18n.JetResourceManager ResourceManager
    {
      get
      {
        var data = ourResourceManager;
        return data == null ? global::JetBrains.Application.I18n.ErrorJetResourceManager.Instance : data.Value;
      }
    }

    public static string Choice(string format, params object[] args) {
      var formatter = ResourceManager.ChoiceFormatter;
      return formatter == null ? "???" : string.Format(formatter, format, args);
    }

    public static string Tool_Scope_Global {
      get {
        return ResourceManager.GetString("Tool_Scope_Global", null);
      }
    }
    
    public static string Tool_Scope_Local {
      get {
        return ResourceManager.GetString("Tool_Scope_Local", null);
      }
    }
    
    public static string Settings_AboutNETTools_Action_Text {
      get {
        return ResourceManager.GetString("Settings_AboutNETTools_Action_Text", null);
      }
    }
    
    public static string Settings_Tools_Comment {
      get {
        return ResourceManager.GetString("Settings_Tools_Comment", null);
      }
    }
    
    public static string Settings_CustomPowerShellExecutablePath_Description {
      get {
        return ResourceManager.GetString("Settings_CustomPowerShellExecutablePath_Description", null);
      }
    }
    
    public static string Settings_ExecutablePath_Label {
      get {
        return ResourceManager.GetString("Settings_ExecutablePath_Label", null);
      }
    }
    
    public static string Settings_Install_Action_Text {
      get {
        return ResourceManager.GetString("Settings_Install_Action_Text", null);
      }
    }
    
    public static string Settings_CustomExecutable_Comment {
      get {
        return ResourceManager.GetString("Settings_CustomExecutable_Comment", null);
      }
    }
    
    public static string Settings_NETToolScope_Description {
      get {
        return ResourceManager.GetString("Settings_NETToolScope_Description", null);
      }
    }
    
    public static string Settings_ToolNotFound_Presentation_Text {
      get {
        return ResourceManager.GetString("Settings_ToolNotFound_Presentation_Text", null);
      }
    }
    
    public static string Settings_OpenLogs_Action_Text {
      get {
        return ResourceManager.GetString("Settings_OpenLogs_Action_Text", null);
      }
    }
    
    public static string Settings_ToolValidation_Failed_Text {
      get {
        return ResourceManager.GetString("Settings_ToolValidation_Failed_Text", null);
      }
    }
    
    public static string Settings_PackageManagerConsole_Description {
      get {
        return ResourceManager.GetString("Settings_PackageManagerConsole_Description", null);
      }
    }
    
    public static string Settings_PackageManagerConsole_Page_Name {
      get {
        return ResourceManager.GetString("Settings_PackageManagerConsole_Page_Name", null);
      }
    }
    
    public static string Settings_PowerShell_Header {
      get {
        return ResourceManager.GetString("Settings_PowerShell_Header", null);
      }
    }
    
    public static string Settings_Restore_Action_Text {
      get {
        return ResourceManager.GetString("Settings_Restore_Action_Text", null);
      }
    }
    
    public static string Settings_SelectPowerShellExecutablePath_Tooltip {
      get {
        return ResourceManager.GetString("Settings_SelectPowerShellExecutablePath_Tooltip", null);
      }
    }
    
    public static string Settings_ToolValidation_Outdated_Text {
      get {
        return ResourceManager.GetString("Settings_ToolValidation_Outdated_Text", null);
      }
    }
    
    public static string Settings_ToolValidation_NotRestored_Text {
      get {
        return ResourceManager.GetString("Settings_ToolValidation_NotRestored_Text", null);
      }
    }
    
    public static string Settings_ToolValidation_NotInstalled_Text {
      get {
        return ResourceManager.GetString("Settings_ToolValidation_NotInstalled_Text", null);
      }
    }
    
    public static string Settings_ToolScope_Label {
      get {
        return ResourceManager.GetString("Settings_ToolScope_Label", null);
      }
    }
    
    public static string Settings_Update_Action_Text {
      get {
        return ResourceManager.GetString("Settings_Update_Action_Text", null);
      }
    }
    
    public static string Settings_UseAnExistingPowerShellInstallation_RadioButton_Label {
      get {
        return ResourceManager.GetString("Settings_UseAnExistingPowerShellInstallation_RadioButton_Label", null);
      }
    }
    
    public static string Settings_UseCustomPowerShellExecutable_Description {
      get {
        return ResourceManager.GetString("Settings_UseCustomPowerShellExecutable_Description", null);
      }
    }
    
    public static string Settings_UsePowerShellAsNETTool_RadioButton_Label {
      get {
        return ResourceManager.GetString("Settings_UsePowerShellAsNETTool_RadioButton_Label", null);
      }
    }
    
    public static string Settings_ToolScope_Global_Text {
      get {
        return ResourceManager.GetString("Settings_ToolScope_Global_Text", null);
      }
    }
    
    public static string Settings_ToolScope_Local_Text {
      get {
        return ResourceManager.GetString("Settings_ToolScope_Local_Text", null);
      }
    }
    
    public static string Settings_ToolScope_Auto_Text {
      get {
        return ResourceManager.GetString("Settings_ToolScope_Auto_Text", null);
      }
    }
  }
  // MelbeTra restore InconsistentNaming
}
