/*
 * Exposes localized user-interface strings as static read-only properties, each looking up one
 * fixed resource key through a single shared JetResourceManager. The static constructor subscribes
 * to CultureContextComponent.Instance. While an instance is present, it stores a lazily created
 * manager bound to this class's resource base name and assembly, and clears it again when that
 * instance's lifetime ends. ResourceManager reads the stored Lazy and falls back to
 * ErrorJetResourceManager.Instance while it is null, so a property read is answered even before
 * the subscription has fired or after it has been torn down. No string is cached in this class:
 * every property read goes through ResourceManager and GetString again.
 */
using System;
using System.ComponentModel;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Application.Progress;
using JetBrains.Application.Settings.StoreBackend.DynamicPropertiesList;
using JetBrains.ComponentModel;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.TextControl.Util;
using JetBrains.Util;
using JetBrains.Util.Logging;
using JetBrains;
using JetBrains.UsageStatistics;

namespace JetBrains.Rider.Backend.Resources
{
  [System.Diagnostics.DebuggerNonUserCode]
  public static partial class Strings
  {
    
    #region Resource Manager
    
    /// <summary>
    /// Logger whose category string is the same text as the resource base name passed to
    /// CreateResourceManager. It is created once, when the class is first initialized.
    /// </summary>
    private static readonly ILogger ourLog = Logger.GetLogger("JetBrains.Rider.Backend.Resources.Strings");
    /// <summary>
    /// Holds the current manager wrapped in a Lazy, or null. It is null before the culture callback
    /// has run and again after the bracket's closing action. It is written only by the bracket
    /// actions in the static constructor and read only through ResourceManager.
    /// </summary>
    private static System.Lazy<JetResourceManager> ourResourceManager;
    
    /// <summary>
    /// The static constructor runs once, before the first access to any member of Strings, so the
    /// subscription is registered the first time any string property or ResourceManager is touched.
    /// Reads that happen before the callback assigns ourResourceManager fall back to the error
    /// manager.
    /// </summary>
    static Strings()
    {
      
      // WhenNotNull invokes the callback with the component instance and a lifetime tied to that
      // instance. Lifetime.Eternal as the outer lifetime means the subscription itself is never
      // removed for the life of the process.
      CultureContextComponent.Instance.WhenNotNull(Lifetime.Eternal, (lifetime, instance) =>
      {
        
        // Bracket runs its first action at once and the second when the lifetime terminates. The
        // field therefore holds a Lazy exactly while the instance's lifetime is alive and is reset
        // to null afterwards. Wrapping CreateResourceManager in System.Lazy defers building the
        // manager until the first lookup, and because the Lazy is built with only a factory, it
        // uses the thread-safe default mode, so concurrent first reads create one manager. If a
        // later instance arrives, a fresh Lazy replaces the old one and the next read builds a new
        // manager.
        lifetime.Bracket(() => ourResourceManager = new System.Lazy<JetResourceManager>(() => instance.CreateResourceManager("JetBrains.Rider.Backend.Resources.Strings", typeof(Strings).Assembly)), () => ourResourceManager = null);
      });
    }
    
    /// <summary>
    /// The getter copies the field into a local before testing it. If the bracket's closing action
    /// sets the field to null between the null check and the .Value call, the local still holds the
    /// old Lazy, so no NullReferenceException can occur. While the field is null, the getter
    /// returns ErrorJetResourceManager.Instance instead of null, so callers never need a null check
    /// on the result.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public static JetResourceManager ResourceManager { get { var lazy = ourResourceManager; return lazy == null ? ErrorJetResourceManager.Instance : lazy.Value; } }
    
    #endregion
    #region Resources
    
    /// <summary>
    /// Every property below uses the same pattern: a getter with no backing field that passes a
    /// string literal to ResourceManager.GetString and returns its result unchanged. The literal is
    /// written out separately from the property name. Renaming a property therefore leaves its
    /// lookup as it was, while editing the literal changes which resource entry is read.
    /// </summary>
    public static string AddFromURIActionText { get { return ResourceManager.GetString("AddFromURIActionText"); } }
    
    /// <summary>
    /// Trace of one read: before the culture callback has run, this getter calls
    /// GetString("AllTemplatesOptionPageTitle") on ErrorJetResourceManager.Instance. Once the
    /// callback has stored a Lazy, the first read anywhere in the class calls CreateResourceManager
    /// with the base name and assembly, and this getter then asks that manager for the same key.
    /// </summary>
    public static string AllTemplatesOptionPageTitle { get { return ResourceManager.GetString("AllTemplatesOptionPageTitle"); } }
    
    /// <summary>
    /// Suffixes such as SettingDescription, OptionPageTitle and ActionText are part of the key text
    /// itself. The key sent to GetString must match the entry name in the resources exactly, suffix
    /// included.
    /// </summary>
    public static string AndroidNdkPathSettingDescription { get { return ResourceManager.GetString("AndroidNdkPathSettingDescription"); } }
    
    public static string AndroidOptionPageTitle { get { return ResourceManager.GetString("AndroidOptionPageTitle"); } }
    
    public static string AndroidPreserveDataAndCacheBetweenDeploysSettingDescription { get { return ResourceManager.GetString("AndroidPreserveDataAndCacheBetweenDeploysSettingDescription"); } }
    
    public static string AndroidSdkPathSettingDescription { get { return ResourceManager.GetString("AndroidSdkPathSettingDescription"); } }
    
    public static string AndroidUseManagedDesignTimeResourceGeneratorSettingDescription { get { return ResourceManager.GetString("AndroidUseManagedDesignTimeResourceGeneratorSettingDescription"); } }
    
    /// <summary>
    /// The three AndroidSignForPublishSettingsPage keys share a prefix and differ only in the
    /// segment after the underscore. Each is still a separate GetString call, and nothing groups
    /// them beyond the spelling of their keys.
    /// </summary>
    public static string AndroidSignForPublishSettingsPage_Name_Title { get { return ResourceManager.GetString("AndroidSignForPublishSettingsPage_Name_Title"); } }
    
    public static string AndroidSignForPublishSettingsPage_Alias_Title { get { return ResourceManager.GetString("AndroidSignForPublishSettingsPage_Alias_Title"); } }
    
    public static string AndroidSignForPublishSettingsPage_Expiration_Title { get { return ResourceManager.GetString("AndroidSignForPublishSettingsPage_Expiration_Title"); } }
    
    public static string ApplePlatformsOptionPageTitle { get { return ResourceManager.GetString("ApplePlatformsOptionPageTitle"); } }
    
    public static string ArchiveForPublishActionText { get { return ResourceManager.GetString("ArchiveForPublishActionText"); } }
    
    /// <summary>
    /// The ArchivesListPage keys follow the same prefix-plus-segment form as the block above. Every
    /// one of these reads goes through ResourceManager on its own, so consecutive reads taken
    /// across a culture-component change can come from different managers.
    /// </summary>
    public static string ArchivesListPage_Notification { get { return ResourceManager.GetString("ArchivesListPage_Notification"); } }
    
    public static string ArchivesListPage_Name_Title { get { return ResourceManager.GetString("ArchivesListPage_Name_Title"); } }
    
    public static string ArchivesListPage_Platform_Title { get { return ResourceManager.GetString("ArchivesListPage_Platform_Title"); } }
    
    public static string ArchivesListPage_Id_Title { get { return ResourceManager.GetString("ArchivesListPage_Id_Title"); } }
    
    public static string ArchivesListPage_Version_Title { get { return ResourceManager.GetString("ArchivesListPage_Version_Title"); } }
    
    public static string ArchivesListPage_Date_Title { get { return ResourceManager.GetString("ArchivesListPage_Date_Title"); } }
    
    /// <summary>
    /// The ASPNET keys are spelled with the casing shown here, and the literal is passed to
    /// GetString exactly as written, including its letter case.
    /// </summary>
    public static string ASPNETCOptionPageTitle { get { return ResourceManager.GetString("ASPNETCOptionPageTitle"); } }
    
    public static string ASPNETCoreModuleDLLPathBitSettingDescription { get { return ResourceManager.GetString("ASPNETCoreModuleDLLPathBitSettingDescription"); } }
    
    public static string ASPNETOptionPageTitle { get { return ResourceManager.GetString("ASPNETOptionPageTitle"); } }
    
    public static string ASPNETVBNETOptionPageTitle { get { return ResourceManager.GetString("ASPNETVBNETOptionPageTitle"); } }
    
    public static string AutoIndentLinesActionText { get { return ResourceManager.GetString("AutoIndentLinesActionText"); } }
    
    public static string AutomaticActionText { get { return ResourceManager.GetString("AutomaticActionText"); } }
    
    /// <summary>
    /// Descriptions of settings are returned as plain strings. Whatever text the current manager
    /// yields is handed to the caller unchanged, with no formatting or trimming in this class.
    /// </summary>
    public static string AutomaticallyApplyChangesOnStepAndResumeSettingDescription { get { return ResourceManager.GetString("AutomaticallyApplyChangesOnStepAndResumeSettingDescription"); } }
    
    public static string CLRActionText { get { return ResourceManager.GetString("CLRActionText"); } }
    
    public static string CollectDumpTimeoutSettingDescription { get { return ResourceManager.GetString("CollectDumpTimeoutSettingDescription"); } }
    
    public static string CollectSamplingTimeoutSettingDescription { get { return ResourceManager.GetString("CollectSamplingTimeoutSettingDescription"); } }
    
    public static string CompactFormatActionText { get { return ResourceManager.GetString("CompactFormatActionText"); } }
    
    public static string ContextActionsOptionPageTitle { get { return ResourceManager.GetString("ContextActionsOptionPageTitle"); } }
    
    public static string COptionPageTitle { get { return ResourceManager.GetString("COptionPageTitle"); } }
    
    public static string CSharpInteractiveOptionPageTitle { get { return ResourceManager.GetString("CSharpInteractiveOptionPageTitle"); } }
    
    public static string CSharpInteractiveSettingDescription { get { return ResourceManager.GetString("CSharpInteractiveSettingDescription"); } }
    
    /// <summary>
    /// Because these getters read ResourceManager on every call, a value read during teardown,
    /// after the bracket has reset the field, comes from ErrorJetResourceManager.Instance rather
    /// than from the culture-specific manager.
    /// </summary>
    public static string DebugUnitTestsUntilFailActionText { get { return ResourceManager.GetString("DebugUnitTestsUntilFailActionText"); } }
    
    public static string EditApplicationhostConfigActionText { get { return ResourceManager.GetString("EditApplicationhostConfigActionText"); } }
    
    public static string EnableDockerSupportActionActionText { get { return ResourceManager.GetString("EnableDockerSupportActionActionText"); } }
    
    public static string EnableHotReloadWhenDebuggingSettingDescription { get { return ResourceManager.GetString("EnableHotReloadWhenDebuggingSettingDescription"); } }
    
    public static string EnableHotReloadWhenRunningWithoutDebuggingNETAndLaterSettingDescription { get { return ResourceManager.GetString("EnableHotReloadWhenRunningWithoutDebuggingNETAndLaterSettingDescription"); } }
    
    public static string EnableXAMLHotReloadForXamarinFormsSettingDescription { get { return ResourceManager.GetString("EnableXAMLHotReloadForXamarinFormsSettingDescription"); } }
    
    public static string ExportSessionResultsActionText { get { return ResourceManager.GetString("ExportSessionResultsActionText"); } }
    
    public static string FileLayoutOptionPageTitle { get { return ResourceManager.GetString("FileLayoutOptionPageTitle"); } }
    
    public static string FindUsagesActionText { get { return ResourceManager.GetString("FindUsagesActionText"); } }
    
    public static string FlipAroundCommaActionText { get { return ResourceManager.GetString("FlipAroundCommaActionText"); } }
    
    public static string FocusToolWindowOnOpenSettingDescription { get { return ResourceManager.GetString("FocusToolWindowOnOpenSettingDescription"); } }
    
    public static string FocusToolWindowOnSendLineSettingDescription { get { return ResourceManager.GetString("FocusToolWindowOnSendLineSettingDescription"); } }
    
    public static string GeneratedCodeOptionPageTitle { get { return ResourceManager.GetString("GeneratedCodeOptionPageTitle"); } }
    
    /// <summary>
    /// Each getter evaluates ResourceManager afresh. Holding on to a returned string keeps the text
    /// from the manager that was current at that moment, not the one in effect later.
    /// </summary>
    public static string GroupingsSettingDescription { get { return ResourceManager.GetString("GroupingsSettingDescription"); } }
    
    public static string HotReloadOptionPageTitle { get { return ResourceManager.GetString("HotReloadOptionPageTitle"); } }
    
    public static string HotReloadSettingDescription { get { return ResourceManager.GetString("HotReloadSettingDescription"); } }
    
    public static string IisExpressOptionPageTitle { get { return ResourceManager.GetString("IisExpressOptionPageTitle"); } }
    
    public static string IISExpressRootPathBitSettingDescription { get { return ResourceManager.GetString("IISExpressRootPathBitSettingDescription"); } }
    
    public static string IisExpressSettingsSettingDescription { get { return ResourceManager.GetString("IisExpressSettingsSettingDescription"); } }
    
    public static string IISSettingsSettingDescription { get { return ResourceManager.GetString("IISSettingsSettingDescription"); } }
    
    /// <summary>
    /// The IOS and IsAutomatic keys keep their letter casing as shown. The property name and the
    /// literal happen to be identical here, but only the literal decides which entry is read.
    /// </summary>
    public static string IOSSuggestUpdateCodesignKeySettingDescription { get { return ResourceManager.GetString("IOSSuggestUpdateCodesignKeySettingDescription"); } }
    
    public static string IsAutomaticThreadDumpCollectionAllowedSettingDescription { get { return ResourceManager.GetString("IsAutomaticThreadDumpCollectionAllowedSettingDescription"); } }
    
    public static string IsAutomaticThreadSamplingCollectionAllowedSettingDescription { get { return ResourceManager.GetString("IsAutomaticThreadSamplingCollectionAllowedSettingDescription"); } }
    
    public static string IsUiSmoothnessToolkitEnabledSettingDescription { get { return ResourceManager.GetString("IsUiSmoothnessToolkitEnabledSettingDescription"); } }
    
    /// <summary>
    /// The GenerateUnitTest_Dialog_Notification keys have several underscore-separated segments.
    /// The whole string, underscores included, is the lookup key, and no part of it is split or
    /// composed at run time.
    /// </summary>
    public static string GenerateUnitTest_Dialog_Notification_FileTemplateCanBeEdited_Text { get { return ResourceManager.GetString("GenerateUnitTest_Dialog_Notification_FileTemplateCanBeEdited_Text"); } }
    
    public static string GenerateUnitTest_Dialog_Notification_FileTemplateCanBeEdited_EditorLocation { get { return ResourceManager.GetString("GenerateUnitTest_Dialog_Notification_FileTemplateCanBeEdited_EditorLocation"); } }
    
    public static string JavaDevelopmentKitPathSettingDescription { get { return ResourceManager.GetString("JavaDevelopmentKitPathSettingDescription"); } }
    
    public static string ListOfSymbolServerUrlsSettingDescription { get { return ResourceManager.GetString("ListOfSymbolServerUrlsSettingDescription"); } }
    
    public static string LoggerTraceUntraceThisActionText { get { return ResourceManager.GetString("LoggerTraceUntraceThisActionText"); } }
    
    /// <summary>
    /// Every getter in this region takes no arguments and builds no text from other values. Any
    /// placeholders inside a resource entry are left in the returned string for the caller to fill.
    /// </summary>
    public static string MigratePackagesConfigToPackageReferenceActionText { get { return ResourceManager.GetString("MigratePackagesConfigToPackageReferenceActionText"); } }
    
    public static string MonoActionText { get { return ResourceManager.GetString("MonoActionText"); } }
    
    public static string MoveCaretDownOnSendLineSettingDescription { get { return ResourceManager.GetString("MoveCaretDownOnSendLineSettingDescription"); } }
    
    public static string MSTestOptionPageTitle { get { return ResourceManager.GetString("MSTestOptionPageTitle"); } }
    
    public static string MtouchSdkRootPathSettingDescription { get { return ResourceManager.GetString("MtouchSdkRootPathSettingDescription"); } }
    
    public static string NavigateToUnitTestSessionActionText { get { return ResourceManager.GetString("NavigateToUnitTestSessionActionText"); } }
    
    public static string NETOptionPageTitle { get { return ResourceManager.GetString("NETOptionPageTitle"); } }
    
    public static string NotificationsActionGroupText { get { return ResourceManager.GetString("NotificationsActionGroupText"); } }
    
    public static string NuGetOptionPageTitle { get { return ResourceManager.GetString("NuGetOptionPageTitle"); } }
    
    /// <summary>
    /// The Applicationhost keys keep the lowercase spelling shown here. Lookups pass the literal as
    /// written, so its case must agree with the resource entry.
    /// </summary>
    public static string OpenApplicationhostConfigForSolutionActionText { get { return ResourceManager.GetString("OpenApplicationhostConfigForSolutionActionText"); } }
    
    public static string OpenFullTestOutputInEditorActionText { get { return ResourceManager.GetString("OpenFullTestOutputInEditorActionText"); } }
    
    public static string OptimizeImportsActionText { get { return ResourceManager.GetString("OptimizeImportsActionText"); } }
    
    public static string PathToCInteractiveToolSettingDescription { get { return ResourceManager.GetString("PathToCInteractiveToolSettingDescription"); } }
    
    public static string PreferredRuntimeActionGroupText { get { return ResourceManager.GetString("PreferredRuntimeActionGroupText"); } }
    
    public static string RazorCOptionPageTitle { get { return ResourceManager.GetString("RazorCOptionPageTitle"); } }
    
    public static string RazorOptionPageTitle { get { return ResourceManager.GetString("RazorOptionPageTitle"); } }
    
    public static string RearrangeCodeActionText { get { return ResourceManager.GetString("RearrangeCodeActionText"); } }
    
    public static string ReformatCodeActionText { get { return ResourceManager.GetString("ReformatCodeActionText"); } }
    
    /// <summary>
    /// These action labels are read each time the getter runs, so a caller that reads the property
    /// when building a menu gets text from whichever manager is current at that point.
    /// </summary>
    public static string RemoveArchiveActionText { get { return ResourceManager.GetString("RemoveArchiveActionText"); } }
    
    public static string RemoveSelectedTestsActionText { get { return ResourceManager.GetString("RemoveSelectedTestsActionText"); } }
    
    /// <summary>
    /// The four Rerun keys differ only in the word after Rerun. Each is a distinct literal, and
    /// changing one affects only its own property.
    /// </summary>
    public static string RerunAbortedTestsInCurrentSessionActionText { get { return ResourceManager.GetString("RerunAbortedTestsInCurrentSessionActionText"); } }
    
    public static string RerunBrokenTestsInCurrentSessionActionText { get { return ResourceManager.GetString("RerunBrokenTestsInCurrentSessionActionText"); } }
    
    public static string RerunFailedTestsInCurrentSessionActionText { get { return ResourceManager.GetString("RerunFailedTestsInCurrentSessionActionText"); } }
    
    public static string RerunInconclusiveTestsInCurrentSessionActionText { get { return ResourceManager.GetString("RerunInconclusiveTestsInCurrentSessionActionText"); } }
    
    public static string RestoreDecompileSettingsSettingDescription { get { return ResourceManager.GetString("RestoreDecompileSettingsSettingDescription"); } }
    
    public static string RevealArchiveActionText { get { return ResourceManager.GetString("RevealArchiveActionText"); } }
    
    public static string RevealKeystoreActionText { get { return ResourceManager.GetString("RevealKeystoreActionText"); } }
    
    public static string RiderDebuggerSettingsSettingDescription { get { return ResourceManager.GetString("RiderDebuggerSettingsSettingDescription"); } }
    
    public static string RiderFindResultsBrowserSettingsSettingDescription { get { return ResourceManager.GetString("RiderFindResultsBrowserSettingsSettingDescription"); } }
    
    public static string RiderOnlineHelpActionText { get { return ResourceManager.GetString("RiderOnlineHelpActionText"); } }
    
    /// <summary>
    /// Property and key are both this long identifier. Shortening the property name without
    /// changing the literal keeps the same resource entry.
    /// </summary>
    public static string RiderPrimaryThreadWatchdogSettingsInternalSettingDescription { get { return ResourceManager.GetString("RiderPrimaryThreadWatchdogSettingsInternalSettingDescription"); } }
    
    public static string RiderRecorderSettingsSettingDescription { get { return ResourceManager.GetString("RiderRecorderSettingsSettingDescription"); } }
    
    public static string RiderSolutionAnalysisSettingsSettingDescription { get { return ResourceManager.GetString("RiderSolutionAnalysisSettingsSettingDescription"); } }
    
    public static string RiderUnitTestMsTestSettingDescription { get { return ResourceManager.GetString("RiderUnitTestMsTestSettingDescription"); } }
    
    public static string RunAllTestsActionText { get { return ResourceManager.GetString("RunAllTestsActionText"); } }
    
    public static string RunMethodMarkersSettingsSettingDescription { get { return ResourceManager.GetString("RunMethodMarkersSettingsSettingDescription"); } }
    
    public static string SamplingDurationSettingDescription { get { return ResourceManager.GetString("SamplingDurationSettingDescription"); } }
    
    /// <summary>
    /// The diagram keys, including the one containing Eap, are independent lookups. Nothing here
    /// selects one string over another; choosing between them is left to the callers.
    /// </summary>
    public static string ShowArchitectureDiagramActionText { get { return ResourceManager.GetString("ShowArchitectureDiagramActionText"); } }
    
    public static string ShowTypeDependencyDiagramActionText { get { return ResourceManager.GetString("ShowTypeDependencyDiagramActionText"); } }
    
    public static string ShowTypeDependencyDiagramEapActionText { get { return ResourceManager.GetString("ShowTypeDependencyDiagramEapActionText"); } }
    
    public static string ShowCodeStyleConfigurationActionText { get { return ResourceManager.GetString("ShowCodeStyleConfigurationActionText"); } }
    
    public static string ShowQuickDocumentationActionText { get { return ResourceManager.GetString("ShowQuickDocumentationActionText"); } }
    
    public static string ShowRunMarkerOnEntryPointSettingDescription { get { return ResourceManager.GetString("ShowRunMarkerOnEntryPointSettingDescription"); } }
    
    public static string ShowRunMarkerOnStaticMethodsSettingDescription { get { return ResourceManager.GetString("ShowRunMarkerOnStaticMethodsSettingDescription"); } }
    
    public static string ShowTestPanelNotificationActionText { get { return ResourceManager.GetString("ShowTestPanelNotificationActionText"); } }
    
    public static string SkipGenerationApplicationhostConfigFileBasedOnProjectPropertiesSettingDescription { get { return ResourceManager.GetString("SkipGenerationApplicationhostConfigFileBasedOnProjectPropertiesSettingDescription"); } }
    
    /// <summary>
    /// The property name and its literal are spelled identically, so the resource entry must carry
    /// this same spelling for the lookup to match.
    /// </summary>
    public static string SkippedElementsSettinsOptionPageTitle { get { return ResourceManager.GetString("SkippedElementsSettinsOptionPageTitle"); } }
    
    public static string SpaciousFormatActionText { get { return ResourceManager.GetString("SpaciousFormatActionText"); } }
    
    public static string StrictFormatActionText { get { return ResourceManager.GetString("StrictFormatActionText"); } }
    
    public static string SymbolsOptionPageTitle { get { return ResourceManager.GetString("SymbolsOptionPageTitle"); } }
    
    public static string TemporarySettingToRestoreDecompileMethodsSettingDescription { get { return ResourceManager.GetString("TemporarySettingToRestoreDecompileMethodsSettingDescription"); } }
    
    public static string TestIconTransformationPerformanceActionText { get { return ResourceManager.GetString("TestIconTransformationPerformanceActionText"); } }
    
    public static string ToolArgumentsSettingDescription { get { return ResourceManager.GetString("ToolArgumentsSettingDescription"); } }
    
    /// <summary>
    /// This key, like the others, is looked up on every read, and the property has no setter.
    /// Nothing in this class can change the stored text; only the resources behind the current
    /// manager determine it.
    /// </summary>
    public static string TrueIfSWEAWasEnabledOnFirstSolutionLoadSettingDescription { get { return ResourceManager.GetString("TrueIfSWEAWasEnabledOnFirstSolutionLoadSettingDescription"); } }
    
    public static string UrlsOfSymbolServersSettingDescription { get { return ResourceManager.GetString("UrlsOfSymbolServersSettingDescription"); } }
    
    public static string VBNETOptionPageTitle { get { return ResourceManager.GetString("VBNETOptionPageTitle"); } }
    
    public static string ViewArchivesActionText { get { return ResourceManager.GetString("ViewArchivesActionText"); } }
    
    public static string VisualStudioRootFolderSettingDescription { get { return ResourceManager.GetString("VisualStudioRootFolderSettingDescription"); } }
    
    public static string WhetherNavigationToDesignerErrorsViaExceptionPopupIsActiveSettingDescription { get { return ResourceManager.GetString("WhetherNavigationToDesignerErrorsViaExceptionPopupIsActiveSettingDescription"); } }
    
    public static string WhetherRecordingIsEnabledSettingDescription { get { return ResourceManager.GetString("WhetherRecordingIsEnabledSettingDescription"); } }
    
    public static string WhetherWindowsFormsDesignerIsEnabledSettingDescription { get { return ResourceManager.GetString("WhetherWindowsFormsDesignerIsEnabledSettingDescription"); } }
    
    public static string WindowsFormsDesignerOptionPageTitle { get { return ResourceManager.GetString("WindowsFormsDesignerOptionPageTitle"); } }
    
    public static string WindowsFormsDesignerSettingsSettingDescription { get { return ResourceManager.GetString("WindowsFormsDesignerSettingsSettingDescription"); } }
    
    /// <summary>
    /// The Xamarin and XAML keys keep their mixed capitalisation exactly as shown. GetString
    /// receives the literal without any case normalisation in this class.
    /// </summary>
    public static string XamarinMacIOSOptionPageTitle { get { return ResourceManager.GetString("XamarinMacIOSOptionPageTitle"); } }
    
    public static string XamarinSettingsSettingDescription { get { return ResourceManager.GetString("XamarinSettingsSettingDescription"); } }
    
    public static string XAMLCOptionPageTitle { get { return ResourceManager.GetString("XAMLCOptionPageTitle"); } }
    
    public static string XAMLOptionPageTitle { get { return ResourceManager.GetString("XAMLOptionPageTitle"); } }
    
    public static string XAMLVBNETOptionPageTitle { get { return ResourceManager.GetString("XAMLVBNETOptionPageTitle"); } }
    
    public static string XcodePathSettingDescription { get { return ResourceManager.GetString("XcodePathSettingDescription"); } }
    
    /// <summary>
    /// The RiderUsageLocalizer_ToLocalizedString keys share one long prefix, and each differs only
    /// in its final segment. Each is still fetched on its own through ResourceManager.
    /// </summary>
    public static string RiderUsageLocalizer_ToLocalizedString_Default { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Default"); } }
    
    public static string RiderUsageLocalizer_ToLocalizedString_Generated { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Generated"); } }
    
    public static string RiderUsageLocalizer_ToLocalizedString_Related_Symbols { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Related_Symbols"); } }
    
    public static string RiderUsageLocalizer_ToLocalizedString_Related_Usages { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Related_Usages"); } }
    
    public static string RiderUsageLocalizer_ToLocalizedString_Dynamic { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Dynamic"); } }
    
    public static string RiderUsageLocalizer_ToLocalizedString_Documentation { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Documentation"); } }
    
    /// <summary>
    /// Double underscores and trailing underscores, as in Dynamic__smart_ and Dynamic__other_, are
    /// part of the key. They must be kept exactly, since the literal is passed to GetString
    /// verbatim.
    /// </summary>
    public static string RiderUsageLocalizer_ToLocalizedString_Dynamic__smart_ { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Dynamic__smart_"); } }
    
    public static string RiderUsageLocalizer_ToLocalizedString_Dynamic__other_ { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Dynamic__other_"); } }
    
    public static string RiderUsageLocalizer_ToLocalizedString_Other { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Other"); } }
    
    public static string RiderUsageLocalizer_ToLocalizedString_DependentCode { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_DependentCode"); } }
    
    public static string RiderUsageLocalizer_ToLocalizedString_MacroBody { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_MacroBody"); } }
    
    public static string RiderUsageLocalizer_ToLocalizedString_InactiveCode { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_InactiveCode"); } }
    
    public static string RiderUsageLocalizer_ToLocalizedString_Textual { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Textual"); } }
    
    /// <summary>
    /// Textual__fuzzy_ follows the same underscore form as the Dynamic variants above. It is a
    /// separate key from Textual, and each property reads only its own entry.
    /// </summary>
    public static string RiderUsageLocalizer_ToLocalizedString_Textual__fuzzy_ { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Textual__fuzzy_"); } }
    
    public static string RiderUsageLocalizer_ToLocalizedString_Compiled { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Compiled"); } }
    
    /// <summary>
    /// This is the last lookup in the region. Any property added here needs a literal matching an
    /// entry in the resources for this class's base name, and its getter should go through
    /// ResourceManager like the rest so that it gets the same fallback and lifetime handling.
    /// </summary>
    public static string RiderUsageLocalizer_ToLocalizedString_Extension_for_objects { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Extension_for_objects"); } }
    
    #endregion
  }
}
