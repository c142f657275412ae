namespace JetBrains.Rider.Backend.Resources
{
  using System.Diagnostics.CodeAnalysis;
  using JetBrains.Annotations;
  using JetBrains.Application.I18n;
  using JetBrains.Lifetimes;
  using JetBrains.Util;
  using JetBrains.Util.Logging;
  using System.ComponentModel;
  using System.Diagnostics;
  using System;
  
  [DebuggerNonUserCode]
  public static partial class Strings
  {
    [JetBrains.Annotations.NotNull] private static readonly ILogger ourLog = Logger.GetLogger("JetBrains.Rider.Backend.Resources.Strings");
    
    static Strings()
    {
      CultureContextComponent.Instance.Change.Advise(Lifetime.Eternal, args =>
      {
        var instance = args.HasNew ? args.New : null;
        ourResourceManager = instance != null ? new Lazy<JetResourceManager>(() => instance.CreateResourceManager("JetBrains.Rider.Backend.Resources.Strings", typeof(Strings).Assembly)) : null;
      });
    }
    
    [CanBeNull][EditorBrowsable(EditorBrowsableState.Advanced)] private static Lazy<JetResourceManager> ourResourceManager;
    
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static JetResourceManager ResourceManager
    {
      get
      {
        var manager = ourResourceManager;
        return manager == null ? JetBrains.Application.I18n.ErrorJetResourceManager.Instance : manager.Value;
      }
    }
    
    public static string Choice(string format, params object[] args)
    {
      var formatter = ResourceManager.ChoiceFormatter;
      
      return formatter == null ? "???" : string.Format(formatter, format, args);
    }
    
    public static string AddFromURIActionText => ResourceManager.GetString("AddFromURIActionText", null);
    public static string AllTemplatesOptionPageTitle => ResourceManager.GetString("AllTemplatesOptionPageTitle", null);
    public static string AndroidNdkPathSettingDescription => ResourceManager.GetString("AndroidNdkPathSettingDescription", null);
    public static string AndroidOptionPageTitle => ResourceManager.GetString("AndroidOptionPageTitle", null);
    public static string AndroidPreserveDataAndCacheBetweenDeploysSettingDescription => ResourceManager.GetString("AndroidPreserveDataAndCacheBetweenDeploysSettingDescription", null);
    public static string AndroidSdkPathSettingDescription => ResourceManager.GetString("AndroidSdkPathSettingDescription", null);
    public static string AndroidUseManagedDesignTimeResourceGeneratorSettingDescription => ResourceManager.GetString("AndroidUseManagedDesignTimeResourceGeneratorSettingDescription", null);
    public static string AndroidSignForPublishSettingsPage_Name_Title => ResourceManager.GetString("AndroidSignForPublishSettingsPage_Name_Title", null);
    public static string AndroidSignForPublishSettingsPage_Alias_Title => ResourceManager.GetString("AndroidSignForPublishSettingsPage_Alias_Title", null);
    public static string AndroidSignForPublishSettingsPage_Expiration_Title => ResourceManager.GetString("AndroidSignForPublishSettingsPage_Expiration_Title", null);
    public static string ApplePlatformsOptionPageTitle => ResourceManager.GetString("ApplePlatformsOptionPageTitle", null);
    public static string ArchiveForPublishActionText => ResourceManager.GetString("ArchiveForPublishActionText", null);
    public static string ArchivesListPage_Notification => ResourceManager.GetString("ArchivesListPage_Notification", null);
    public static string ArchivesListPage_Name_Title => ResourceManager.GetString("ArchivesListPage_Name_Title", null);
    public static string ArchivesListPage_Platform_Title => ResourceManager.GetString("ArchivesListPage_Platform_Title", null);
    public static string ArchivesListPage_Id_Title => ResourceManager.GetString("ArchivesListPage_Id_Title", null);
    public static string ArchivesListPage_Version_Title => ResourceManager.GetString("ArchivesListPage_Version_Title", null);
    public static string ArchivesListPage_Date_Title => ResourceManager.GetString("ArchivesListPage_Date_Title", null);
    public static string ASPNETCOptionPageTitle => ResourceManager.GetString("ASPNETCOptionPageTitle", null);
    public static string ASPNETCoreModuleDLLPathBitSettingDescription => ResourceManager.GetString("ASPNETCoreModuleDLLPathBitSettingDescription", null);
    public static string ASPNETOptionPageTitle => ResourceManager.GetString("ASPNETOptionPageTitle", null);
    public static string ASPNETVBNETOptionPageTitle => ResourceManager.GetString("ASPNETVBNETOptionPageTitle", null);
    public static string AutoIndentLinesActionText => ResourceManager.GetString("AutoIndentLinesActionText", null);
    public static string AutomaticActionText => ResourceManager.GetString("AutomaticActionText", null);
    public static string AutomaticallyApplyChangesOnStepAndResumeSettingDescription => ResourceManager.GetString("AutomaticallyApplyChangesOnStepAndResumeSettingDescription", null);
    public static string CLRActionText => ResourceManager.GetString("CLRActionText", null);
    public static string CollectDumpTimeoutSettingDescription => ResourceManager.GetString("CollectDumpTimeoutSettingDescription", null);
    public static string CollectSamplingTimeoutSettingDescription => ResourceManager.GetString("CollectSamplingTimeoutSettingDescription", null);
    public static string CompactFormatActionText => ResourceManager.GetString("CompactFormatActionText", null);
    public static string ContextActionsOptionPageTitle => ResourceManager.GetString("ContextActionsOptionPageTitle", null);
    public static string COptionPageTitle => ResourceManager.GetString("COptionPageTitle", null);
    public static string CSharpInteractiveOptionPageTitle => ResourceManager.GetString("CSharpInteractiveOptionPageTitle", null);
    public static string CSharpInteractiveSettingDescription => ResourceManager.GetString("CSharpInteractiveSettingDescription", null);
    public static string DebugUnitTestsUntilFailActionText => ResourceManager.GetString("DebugUnitTestsUntilFailActionText", null);
    public static string EditApplicationhostConfigActionText => ResourceManager.GetString("EditApplicationhostConfigActionText", null);
    public static string EnableDockerSupportActionActionText => ResourceManager.GetString("EnableDockerSupportActionActionText", null);
    public static string EnableHotReloadWhenDebuggingSettingDescription => ResourceManager.GetString("EnableHotReloadWhenDebuggingSettingDescription", null);
    public static string EnableHotReloadWhenRunningWithoutDebuggingNETAndLaterSettingDescription => ResourceManager.GetString("EnableHotReloadWhenRunningWithoutDebuggingNETAndLaterSettingDescription", null);
    public static string EnableXAMLHotReloadForXamarinFormsSettingDescription => ResourceManager.GetString("EnableXAMLHotReloadForXamarinFormsSettingDescription", null);
    public static string EnableHotReloadForBlazorWasmSettingDescription => ResourceManager.GetString("EnableHotReloadForBlazorWasmSettingDescription", null);
    public static string ExportSessionResultsActionText => ResourceManager.GetString("ExportSessionResultsActionText", null);
    public static string FileLayoutOptionPageTitle => ResourceManager.GetString("FileLayoutOptionPageTitle", null);
    public static string FindingModules_Text => ResourceManager.GetString("FindingModules_Text", null);
    public static string FindUsagesActionText => ResourceManager.GetString("FindUsagesActionText", null);
    public static string FlipAroundCommaActionText => ResourceManager.GetString("FlipAroundCommaActionText", null);
    public static string FocusToolWindowOnOpenSettingDescription => ResourceManager.GetString("FocusToolWindowOnOpenSettingDescription", null);
    public static string FocusToolWindowOnSendLineSettingDescription => ResourceManager.GetString("FocusToolWindowOnSendLineSettingDescription", null);
    public static string GeneratedCodeOptionPageTitle => ResourceManager.GetString("GeneratedCodeOptionPageTitle", null);
    public static string GettingDebuggingInformationForAType_Text => ResourceManager.GetString("GettingDebuggingInformationForAType_Text", null);
    public static string GroupingsSettingDescription => ResourceManager.GetString("GroupingsSettingDescription", null);
    public static string HotReloadOptionPageTitle => ResourceManager.GetString("HotReloadOptionPageTitle", null);
    public static string HotReloadSettingDescription => ResourceManager.GetString("HotReloadSettingDescription", null);
    public static string PathStateAction_Ignore_Text => ResourceManager.GetString("PathStateAction_Ignore_Text", null);
    public static string IisExpressOptionPageTitle => ResourceManager.GetString("IisExpressOptionPageTitle", null);
    public static string IISExpressRootPathBitSettingDescription => ResourceManager.GetString("IISExpressRootPathBitSettingDescription", null);
    public static string IisExpressSettingsSettingDescription => ResourceManager.GetString("IisExpressSettingsSettingDescription", null);
    public static string IISSettingsSettingDescription => ResourceManager.GetString("IISSettingsSettingDescription", null);
    public static string IOSSuggestUpdateCodesignKeySettingDescription => ResourceManager.GetString("IOSSuggestUpdateCodesignKeySettingDescription", null);
    public static string IOS_Text => ResourceManager.GetString("IOS_Text", null);
    public static string IsAutomaticThreadDumpCollectionAllowedSettingDescription => ResourceManager.GetString("IsAutomaticThreadDumpCollectionAllowedSettingDescription", null);
    public static string IsAutomaticThreadSamplingCollectionAllowedSettingDescription => ResourceManager.GetString("IsAutomaticThreadSamplingCollectionAllowedSettingDescription", null);
    public static string IsUiSmoothnessToolkitEnabledSettingDescription => ResourceManager.GetString("IsUiSmoothnessToolkitEnabledSettingDescription", null);
    public static string GenerateUnitTest_Dialog_Notification_FileTemplateCanBeEdited_Text => ResourceManager.GetString("GenerateUnitTest_Dialog_Notification_FileTemplateCanBeEdited_Text", null);
    public static string GenerateUnitTest_Dialog_Notification_FileTemplateCanBeEdited_EditorLocation => ResourceManager.GetString("GenerateUnitTest_Dialog_Notification_FileTemplateCanBeEdited_EditorLocation", null);
    public static string JavaDevelopmentKitPathSettingDescription => ResourceManager.GetString("JavaDevelopmentKitPathSettingDescription", null);
    public static string ListOfSymbolServerUrlsSettingDescription => ResourceManager.GetString("ListOfSymbolServerUrlsSettingDescription", null);
    public static string LoggerTraceUntraceThisActionText => ResourceManager.GetString("LoggerTraceUntraceThisActionText", null);
    public static string MacOSBigSur_Text => ResourceManager.GetString("MacOSBigSur_Text", null);
    public static string MacOSCatalina_Text => ResourceManager.GetString("MacOSCatalina_Text", null);
    public static string MacOSHighSierra_Text => ResourceManager.GetString("MacOSHighSierra_Text", null);
    public static string MacOSMojave_Text => ResourceManager.GetString("MacOSMojave_Text", null);
    public static string MacOSMonterey_Text => ResourceManager.GetString("MacOSMonterey_Text", null);
    public static string MacOSSierra_Text => ResourceManager.GetString("MacOSSierra_Text", null);
    public static string MigratePackagesConfigToPackageReferenceActionText => ResourceManager.GetString("MigratePackagesConfigToPackageReferenceActionText", null);
    public static string MinimumPlatform_Text => ResourceManager.GetString("MinimumPlatform_Text", null);
    public static string MonoActionText => ResourceManager.GetString("MonoActionText", null);
    public static string MoveCaretDownOnSendLineSettingDescription => ResourceManager.GetString("MoveCaretDownOnSendLineSettingDescription", null);
    public static string MSTestOptionPageTitle => ResourceManager.GetString("MSTestOptionPageTitle", null);
    public static string MtouchSdkRootPathSettingDescription => ResourceManager.GetString("MtouchSdkRootPathSettingDescription", null);
    public static string NavigateToUnitTestSessionActionText => ResourceManager.GetString("NavigateToUnitTestSessionActionText", null);
    public static string NETOptionPageTitle => ResourceManager.GetString("NETOptionPageTitle", null);
    public static string NotificationsActionGroupText => ResourceManager.GetString("NotificationsActionGroupText", null);
    public static string NuGetOptionPageTitle => ResourceManager.GetString("NuGetOptionPageTitle", null);
    public static string OpenApplicationhostConfigForSolutionActionText => ResourceManager.GetString("OpenApplicationhostConfigForSolutionActionText", null);
    public static string OpenFullTestOutputInEditorActionText => ResourceManager.GetString("OpenFullTestOutputInEditorActionText", null);
    public static string OptimizeImportsActionText => ResourceManager.GetString("OptimizeImportsActionText", null);
    public static string OSXElCapitan_Text => ResourceManager.GetString("OSXElCapitan_Text", null);
    public static string OSXLion_Text => ResourceManager.GetString("OSXLion_Text", null);
    public static string OSXMavericks_Text => ResourceManager.GetString("OSXMavericks_Text", null);
    public static string OSXMountainLion_Text => ResourceManager.GetString("OSXMountainLion_Text", null);
    public static string OSXYosemite_Text => ResourceManager.GetString("OSXYosemite_Text", null);
    public static string PathToCInteractiveToolSettingDescription => ResourceManager.GetString("PathToCInteractiveToolSettingDescription", null);
    public static string PreferredRuntimeActionGroupText => ResourceManager.GetString("PreferredRuntimeActionGroupText", null);
    public static string RazorCOptionPageTitle => ResourceManager.GetString("RazorCOptionPageTitle", null);
    public static string RazorOptionPageTitle => ResourceManager.GetString("RazorOptionPageTitle", null);
    public static string RearrangeCodeActionText => ResourceManager.GetString("RearrangeCodeActionText", null);
    public static string ReformatCodeActionText => ResourceManager.GetString("ReformatCodeActionText", null);
    public static string RemoveArchiveActionText => ResourceManager.GetString("RemoveArchiveActionText", null);
    public static string RemoveSelectedTestsActionText => ResourceManager.GetString("RemoveSelectedTestsActionText", null);
    public static string RerunAbortedTestsInCurrentSessionActionText => ResourceManager.GetString("RerunAbortedTestsInCurrentSessionActionText", null);
    public static string RerunBrokenTestsInCurrentSessionActionText => ResourceManager.GetString("RerunBrokenTestsInCurrentSessionActionText", null);
    public static string RerunFailedTestsInCurrentSessionActionText => ResourceManager.GetString("RerunFailedTestsInCurrentSessionActionText", null);
    public static string RerunInconclusiveTestsInCurrentSessionActionText => ResourceManager.GetString("RerunInconclusiveTestsInCurrentSessionActionText", null);
    public static string RestoreDecompileSettingsSettingDescription => ResourceManager.GetString("RestoreDecompileSettingsSettingDescription", null);
    public static string RevealArchiveActionText => ResourceManager.GetString("RevealArchiveActionText", null);
    public static string RevealKeystoreActionText => ResourceManager.GetString("RevealKeystoreActionText", null);
    public static string RiderDebuggerSettingsSettingDescription => ResourceManager.GetString("RiderDebuggerSettingsSettingDescription", null);
    public static string RiderFindResultsBrowserSettingsSettingDescription => ResourceManager.GetString("RiderFindResultsBrowserSettingsSettingDescription", null);
    public static string RiderOnlineHelpActionText => ResourceManager.GetString("RiderOnlineHelpActionText", null);
    public static string RiderPrimaryThreadWatchdogSettingsInternalSettingDescription => ResourceManager.GetString("RiderPrimaryThreadWatchdogSettingsInternalSettingDescription", null);
    public static string RiderRecorderSettingsSettingDescription => ResourceManager.GetString("RiderRecorderSettingsSettingDescription", null);
    public static string RiderSolutionAnalysisSettingsSettingDescription => ResourceManager.GetString("RiderSolutionAnalysisSettingsSettingDescription", null);
    public static string RiderUnitTestMsTestSettingDescription => ResourceManager.GetString("RiderUnitTestMsTestSettingDescription", null);
    public static string RunAllTestsActionText => ResourceManager.GetString("RunAllTestsActionText", null);
    public static string RunMethodMarkersSettingsSettingDescription => ResourceManager.GetString("RunMethodMarkersSettingsSettingDescription", null);
    public static string RunningCustomTool_Text => ResourceManager.GetString("RunningCustomTool_Text", null);
    public static string SamplingDurationSettingDescription => ResourceManager.GetString("SamplingDurationSettingDescription", null);
    public static string ShowArchitectureDiagramActionText => ResourceManager.GetString("ShowArchitectureDiagramActionText", null);
    public static string ShowTypeDependencyDiagramActionText => ResourceManager.GetString("ShowTypeDependencyDiagramActionText", null);
    public static string ShowCodeStyleConfigurationActionText => ResourceManager.GetString("ShowCodeStyleConfigurationActionText", null);
    public static string ShowQuickDocumentationActionText => ResourceManager.GetString("ShowQuickDocumentationActionText", null);
    public static string ShowRunMarkerOnEntryPointSettingDescription => ResourceManager.GetString("ShowRunMarkerOnEntryPointSettingDescription", null);
    public static string ShowRunMarkerOnStaticMethodsSettingDescription => ResourceManager.GetString("ShowRunMarkerOnStaticMethodsSettingDescription", null);
    public static string ShowTestPanelNotificationActionText => ResourceManager.GetString("ShowTestPanelNotificationActionText", null);
    public static string SkipGenerationApplicationhostConfigFileBasedOnProjectPropertiesSettingDescription => ResourceManager.GetString("SkipGenerationApplicationhostConfigFileBasedOnProjectPropertiesSettingDescription", null);
    public static string SkippedElementsSettinsOptionPageTitle => ResourceManager.GetString("SkippedElementsSettinsOptionPageTitle", null);
    public static string SpaciousFormatActionText => ResourceManager.GetString("SpaciousFormatActionText", null);
    public static string StrictFormatActionText => ResourceManager.GetString("StrictFormatActionText", null);
    public static string PathStateAction_Substitute_Text => ResourceManager.GetString("PathStateAction_Substitute_Text", null);
    public static string SymbolsOptionPageTitle => ResourceManager.GetString("SymbolsOptionPageTitle", null);
    public static string TargetPlatform_Text => ResourceManager.GetString("TargetPlatform_Text", null);
    
    public static string
      TemporarySettingToRestoreDecompileMethodsSettingDescription =>
      ResourceManager.GetString("TemporarySettingToRestoreDecompileMethodsSettingDescription", null);
    
    public static string TestIconTransformationPerformanceActionText => ResourceManager.GetString("TestIconTransformationPerformanceActionText", null);
    public static string ToolArgumentsSettingDescription => ResourceManager.GetString("ToolArgumentsSettingDescription", null);
    public static string TrueIfSWEAWasEnabledOnFirstSolutionLoadSettingDescription => ResourceManager.GetString("TrueIfSWEAWasEnabledOnFirstSolutionLoadSettingDescription", null);
    public static string TvOS_Text => ResourceManager.GetString("TvOS_Text", null);
    public static string Universal_Text => ResourceManager.GetString("Universal_Text", null);
    public static string UrlsOfSymbolServersSettingDescription => ResourceManager.GetString("UrlsOfSymbolServersSettingDescription", null);
    public static string VBNETOptionPageTitle => ResourceManager.GetString("VBNETOptionPageTitle", null);
    public static string ViewArchivesActionText => ResourceManager.GetString("ViewArchivesActionText", null);
    public static string VisualStudioRootFolderSettingDescription => ResourceManager.GetString("VisualStudioRootFolderSettingDescription", null);
    public static string WhetherNavigationToDesignerErrorsViaExceptionPopupIsActiveSettingDescription => ResourceManager.GetString("WhetherNavigationToDesignerErrorsViaExceptionPopupIsActiveSettingDescription", null);
    public static string WhetherRecordingIsEnabledSettingDescription => ResourceManager.GetString("WhetherRecordingIsEnabledSettingDescription", null);
    public static string WhetherWindowsFormsDesignerIsEnabledSettingDescription => ResourceManager.GetString("WhetherWindowsFormsDesignerIsEnabledSettingDescription", null);
    public static string WindowsFormsDesignerOptionPageTitle => ResourceManager.GetString("WindowsFormsDesignerOptionPageTitle", null);
    public static string WindowsFormsDesignerSettingsSettingDescription => ResourceManager.GetString("WindowsFormsDesignerSettingsSettingDescription", null);
    public static string XamarinMacIOSOptionPageTitle => ResourceManager.GetString("XamarinMacIOSOptionPageTitle", null);
    public static string XamarinSettingsSettingDescription => ResourceManager.GetString("XamarinSettingsSettingDescription", null);
    public static string XAMLCOptionPageTitle => ResourceManager.GetString("XAMLCOptionPageTitle", null);
    public static string XAMLOptionPageTitle => ResourceManager.GetString("XAMLOptionPageTitle", null);
    public static string XAMLVBNETOptionPageTitle => ResourceManager.GetString("XAMLVBNETOptionPageTitle", null);
    public static string XcodePathSettingDescription => ResourceManager.GetString("XcodePathSettingDescription", null);
    public static string RiderUsageLocalizer_ToLocalizedString_Default => ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Default", null);
  }
}
