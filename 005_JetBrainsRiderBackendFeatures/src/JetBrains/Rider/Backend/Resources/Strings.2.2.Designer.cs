namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  ///   A strongly-typed resource class, for looking up localized strings, etc.
  /// </summary>
  public static partial class Strings
  {
    public static string Project_Template_Option_WGFtYXJpbi5Gb3JtcwEQEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_WGFtYXJpbi5Gb3JtcwEQEQ");

    public static string Project_Template_Option_WGFtYXJpbi5OYXRpdmUEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_WGFtYXJpbi5OYXRpdmUEQ");

    public static string Project_Template_Option_Q3Jvc3MgUGxhdGZvcm0EQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_Q3Jvc3MgUGxhdGZvcm0EQ");

    public static string Project_Template_Option_TmF0aXZl => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_TmF0aXZl");

    public static string Project_Template_Option_V2VhcgEQEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_V2VhcgEQEQ");

    public static string Project_Template_Option_d2F0Y2hPUwEQEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_d2F0Y2hPUwEQEQ");

    public static string Project_Template_Option_Q3Jvc3MgUGxhdGZvcm0gVUkEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_Q3Jvc3MgUGxhdGZvcm0gVUkEQ");

    public static string Project_Template_Option_VkIEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_VkIEQ");

    public static string Project_Template_Option_RW1wdHkEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_RW1wdHkEQ");

    public static string Project_Template_Option_VVdQIEFwcGxpY2F0aW9u => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_VVdQIEFwcGxpY2F0aW9u");

    public static string Project_Template_Option_V2luZG93cyBGb3JtcyBBcHBsaWNhdGlvbgEQEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_V2luZG93cyBGb3JtcyBBcHBsaWNhdGlvbgEQEQ");

    public static string Project_Template_Option_V1BGIEFwcGxpY2F0aW9u => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_V1BGIEFwcGxpY2F0aW9u");

    public static string Project_Template_Option_TlVuaXQEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_TlVuaXQEQ");

    public static string Project_Template_Option_eFVuaXQEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_eFVuaXQEQ");

    public static string Project_Template_Option_RHluYW1pYyBMaWJyYXJ5 => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_RHluYW1pYyBMaWJyYXJ5");

    public static string Project_Template_Option_U3RhdGljIExpYnJhcnkEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_U3RhdGljIExpYnJhcnkEQ");

    public static string Project_Template_Option_RiMEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_RiMEQ");

    public static string Project_Template_Option_TVNUZXN0 => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_TVNUZXN0");

    public static string Project_Template_Option_Qmxhem9yIFNlcnZlciBBcHAEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_Qmxhem9yIFNlcnZlciBBcHAEQ");

    public static string Project_Template_Option_Qmxhem9yIFNlcnZlciBBcHAgRW1wdHkEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_Qmxhem9yIFNlcnZlciBBcHAgRW1wdHkEQ");

    public static string Project_Template_Option_Qmxhem9yIFdlYkFzc2VtYmx5IEFwcAEQEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_Qmxhem9yIFdlYkFzc2VtYmx5IEFwcAEQEQ");

    public static string Project_Template_Option_Qmxhem9yIFdlYkFzc2VtYmx5IEFwcCBFbXB0eQEQEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_Qmxhem9yIFdlYkFzc2VtYmx5IEFwcCBFbXB0eQEQEQ");

    public static string Project_Template_Option_Z1JQQyBTZXJ2aWNl => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_Z1JQQyBTZXJ2aWNl");

    public static string Project_Template_Option_UmF6b3IgQ2xhc3MgTGlicmFyeQEQEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_UmF6b3IgQ2xhc3MgTGlicmFyeQEQEQ");

    public static string Project_Template_Option_V2ViIEFQSQEQEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_V2ViIEFQSQEQEQ");

    public static string Project_Template_Option_V2ViIEFwcAEQEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_V2ViIEFwcAEQEQ");

    public static string Project_Template_Option_V2ViIEFwcCAoTW9kZWwtVmlldy1Db250cm9sbGVyKQEQEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_V2ViIEFwcCAoTW9kZWwtVmlldy1Db250cm9sbGVyKQEQEQ");

    public static string Project_Template_Option_d2l0aCBBbmd1bGFy => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_d2l0aCBBbmd1bGFy");

    public static string Project_Template_Option_d2l0aCBSZWFjdC5qcwEQEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_d2l0aCBSZWFjdC5qcwEQEQ");

    public static string Project_Template_Option_V2luZG93cyBGb3JtcyBBcHAEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_V2luZG93cyBGb3JtcyBBcHAEQ");

    public static string Project_Template_Option_V2luZG93cyBGb3JtcyBDbGFzcyBMaWJyYXJ5 => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_V2luZG93cyBGb3JtcyBDbGFzcyBMaWJyYXJ5");

    public static string Project_Template_Option_V2luZG93cyBGb3JtcyBDb250cm9sIExpYnJhcnkEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_V2luZG93cyBGb3JtcyBDb250cm9sIExpYnJhcnkEQ");

    public static string Project_Template_Option_V1BGIENsYXNzIExpYnJhcnkEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_V1BGIENsYXNzIExpYnJhcnkEQ");

    public static string Project_Template_Option_V1BGIEN1c3RvbSBDb250cm9sIExpYnJhcnkEQ => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_V1BGIEN1c3RvbSBDb250cm9sIExpYnJhcnkEQ");

    public static string Project_Template_Option_V1BGIFVzZXIgQ29udHJvbCBMaWJyYXJ5 => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Project_Template_Option_V1BGIFVzZXIgQ29udHJvbCBMaWJyYXJ5");

    public static string SolutionBuilderHost_GetProgressTitle_solution => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SolutionBuilderHost_GetProgressTitle_solution");

    public static string SolutionBuilderHost_GetProgressTitle_selected_projects => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SolutionBuilderHost_GetProgressTitle_selected_projects");

    public static string SolutionBuilderHost_GetProgressTitle_Build => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SolutionBuilderHost_GetProgressTitle_Build");

    public static string SolutionBuilderHost_GetProgressTitle_Rebuild => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SolutionBuilderHost_GetProgressTitle_Rebuild");

    public static string SolutionBuilderHost_GetProgressTitle_Clean => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SolutionBuilderHost_GetProgressTitle_Clean");

    public static string ConfigFileOverridesSettingsMessage => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"ConfigFileOverridesSettingsMessage");

    public static string ConfigFileOverridesNamingSettingsMessage => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"ConfigFileOverridesNamingSettingsMessage");

    public static string AutoDetectAndConfigureFormattingTip => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"AutoDetectAndConfigureFormattingTip");

    public static string SqlProj_Project_Not_Ready => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SqlProj_Project_Not_Ready");

    public static string SqlProj_ProjectUpdate_Failed => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SqlProj_ProjectUpdate_Failed");

    public static string SqlProj_ProjectUpdate_Cannot_Create_File => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SqlProj_ProjectUpdate_Cannot_Create_File");

    public static string SqlProj_ProjectUpdate_Cannot_Delete_File => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SqlProj_ProjectUpdate_Cannot_Delete_File");

    public static string SqlProj_ProjectUpdate_Cannot_Update_File => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SqlProj_ProjectUpdate_Cannot_Update_File");

    public static string SqlProj_ProjectUpdate_Cannot_Create_Reference => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SqlProj_ProjectUpdate_Cannot_Create_Reference");

    public static string SqlProj_ProjectUpdate_Cannot_Update_Reference => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SqlProj_ProjectUpdate_Cannot_Update_Reference");

    public static string SqlProj_ProjectUpdate_Cannot_Remove_Reference => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SqlProj_ProjectUpdate_Cannot_Remove_Reference");

    public static string SqlProj_ProjectUpdate_Cannot_Add_MsBuild_Item => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SqlProj_ProjectUpdate_Cannot_Add_MsBuild_Item");

    public static string SqlProj_ProjectUpdate_Cannot_Update_MsBuild_Item => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SqlProj_ProjectUpdate_Cannot_Update_MsBuild_Item");

    public static string SqlProj_ProjectUpdate_Cannot_Remove_MsBuild_Item => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SqlProj_ProjectUpdate_Cannot_Remove_MsBuild_Item");

    public static string SqlProj_ProjectUpdate_Cannot_Set_Project_Properties => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SqlProj_ProjectUpdate_Cannot_Set_Project_Properties");

    public static string SqlProj_ProjectUpdate_Project_Files_Update_Failure => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SqlProj_ProjectUpdate_Project_Files_Update_Failure");

    public static string SqlProj_ProjectUpdate_Project_Is_Readonly => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SqlProj_ProjectUpdate_Project_Is_Readonly");

    public static string UwpDeploy_UnableToCopyAttempt_Message => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"UwpDeploy_UnableToCopyAttempt_Message");

    public static string UwpDeploy_UnableToCopy_Message => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"UwpDeploy_UnableToCopy_Message");

    public static string ScaffoldItemCommandFailed => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"ScaffoldItemCommandFailed");

    public static string VBLanguageLevel_Caption => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"VBLanguageLevel_Caption");

    public static string VBLanguageLevel_ToolTip => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"VBLanguageLevel_ToolTip");

    public static string SpellChecking_FixTypo => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SpellChecking_FixTypo");

    public static string UsagesOptionsPageTitle => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"UsagesOptionsPageTitle");

    public static string GoToUsageIfThereIsOnly_oneResultNavigate_Text => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"GoToUsageIfThereIsOnly_oneResultNavigate_Text");

    public static string FindGenericTypeUsagesBehaviour_ComboEnum_Caption => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"FindGenericTypeUsagesBehaviour_ComboEnum_Caption");

    public static string GoToBaseInheritorIfThereIsOnlyOneResult_Text => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"GoToBaseInheritorIfThereIsOnlyOneResult_Text");

    public static string SmartGoTo_DeclarationBehavior_ComboEnum_Caption => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"SmartGoTo_DeclarationBehavior_ComboEnum_Caption");

    public static string Diagram_Compare_Current_With => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"Diagram_Compare_Current_With");

    public static string AspNetFoldingsHighlighterGroup => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"AspNetFoldingsHighlighterGroup");

    public static string RazorFoldingsHighlighterGroup => global::JetBrains.Rider.Backend.Resources.Strings.ResourceManager.GetString(@"RazorFoldingsHighlighterGroup");
  }
}
