/*
 * Holds the localized texts whose keys cover Xcode, Android and Xamarin settings, parsing
 * messages, hot reload notices and archive errors. Each static property is a read-only accessor
 * that calls ResourceManager.GetString with its own name as the key and a null culture. The lookup
 * therefore uses the current UI culture at the moment of the read. This piece keeps no state, so
 * the properties can be read in any order and from any place that references the class.
 */
namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the files of the mobile platforms read and that no
  /// other piece of the class holds.
  /// </summary>
  public static partial class Strings
  {
    /// <summary>
    /// The three XCodeInstallation_Presentation keys differ only in their last part, and each
    /// resolves its own entry. Adding a fourth presentation means adding both a resource entry and
    /// a property of the same shape.
    /// </summary>
    public static string XCodeInstallation_Presentation_Default_Text => ResourceManager.GetString("XCodeInstallation_Presentation_Default_Text", null);
    public static string XCodeInstallation_Presentation_Unknown_Text => ResourceManager.GetString("XCodeInstallation_Presentation_Unknown_Text", null);
    public static string XCodeInstallation_Presentation_Missing_Text => ResourceManager.GetString("XCodeInstallation_Presentation_Missing_Text", null);
    /// <summary>
    /// Keys ending in _Text_Text keep the doubled suffix in the literal, and the lookup matches on
    /// that exact string. Shortening the literal without renaming the resource entry yields null.
    /// </summary>
    public static string AndroidSDKLocation_Text_Text => ResourceManager.GetString("AndroidSDKLocation_Text_Text", null);
    public static string InstallNew_Text => ResourceManager.GetString("InstallNew_Text", null);
    public static string JavaDevelopmentKitLocation_Text_Text => ResourceManager.GetString("JavaDevelopmentKitLocation_Text_Text", null);
    public static string AndroidNDKLocation_Text_Text => ResourceManager.GetString("AndroidNDKLocation_Text_Text", null);
    public static string XamarinAndroid_Header_Text => ResourceManager.GetString("XamarinAndroid_Header_Text", null);
    public static string PreserveDataCacheBetweenApplication_Text => ResourceManager.GetString("PreserveDataCacheBetweenApplication_Text", null);
    public static string UseManagedDesignTimeResourceGenerator_Text => ResourceManager.GetString("UseManagedDesignTimeResourceGenerator_Text", null);
    /// <summary>
    /// Browse_TooltipText and SelectPath_Caption use a different suffix style from their
    /// neighbours. The suffix is only part of the key and carries no meaning to ResourceManager.
    /// </summary>
    public static string Browse_TooltipText => ResourceManager.GetString("Browse_TooltipText", null);
    public static string XcodePath_Text => ResourceManager.GetString("XcodePath_Text", null);
    public static string SelectPath_Caption => ResourceManager.GetString("SelectPath_Caption", null);
    public static string AlwaysSuggestToUpdateCodesignKey_Text => ResourceManager.GetString("AlwaysSuggestToUpdateCodesignKey_Text", null);
    public static string Custom_Text => ResourceManager.GetString("Custom_Text", null);
    public static string ApplicationContainer_Text => ResourceManager.GetString("ApplicationContainer_Text", null);
    /// <summary>
    /// The keys from here to UnexpectedProtocolOn__Text end in a double underscore before Text.
    /// ResourceManager treats those underscores as ordinary characters of the key, so the entry
    /// names in the resources must repeat them exactly.
    /// </summary>
    public static string AllRegisteredCliTypes__Text => ResourceManager.GetString("AllRegisteredCliTypes__Text", null);
    public static string AllRegisteredObjcTypes__Text => ResourceManager.GetString("AllRegisteredObjcTypes__Text", null);
    public static string FailedToParseIBOutletCollectionOn__Text => ResourceManager.GetString("FailedToParseIBOutletCollectionOn__Text", null);
    public static string FailedToParseIBOutletOn__Text => ResourceManager.GetString("FailedToParseIBOutletOn__Text", null);
    public static string FailedToParseInterfaceDefinitionOn__Text => ResourceManager.GetString("FailedToParseInterfaceDefinitionOn__Text", null);
    public static string FailedToParseMethodOf_On__Text => ResourceManager.GetString("FailedToParseMethodOf_On__Text", null);
    public static string FailedToParseMethodOn__Text => ResourceManager.GetString("FailedToParseMethodOn__Text", null);
    public static string FailedToParsePropertyOn__Text => ResourceManager.GetString("FailedToParsePropertyOn__Text", null);
    /// <summary>
    /// Processing_File_Text and Show_File_Text have a single underscore before File, unlike the
    /// double-underscore keys around them. The two forms are distinct keys, so a typo between them
    /// still compiles but finds no entry.
    /// </summary>
    public static string Processing_File_Text => ResourceManager.GetString("Processing_File_Text", null);
    public static string ThereAreManyCliTypesForTheObjcType__Text => ResourceManager.GetString("ThereAreManyCliTypesForTheObjcType__Text", null);
    public static string ThereAreManyObjcTypesForTheCliType__Text => ResourceManager.GetString("ThereAreManyObjcTypesForTheCliType__Text", null);
    public static string UnableToFindTheCodeGeneratorFor__Text => ResourceManager.GetString("UnableToFindTheCodeGeneratorFor__Text", null);
    public static string UnableToParseTheStoryboardFile__Text => ResourceManager.GetString("UnableToParseTheStoryboardFile__Text", null);
    public static string UnexpectedEndOn__Text => ResourceManager.GetString("UnexpectedEndOn__Text", null);
    public static string UnexpectedIBOutletCollectionOn__Text => ResourceManager.GetString("UnexpectedIBOutletCollectionOn__Text", null);
    public static string UnexpectedIBOutletOn__Text => ResourceManager.GetString("UnexpectedIBOutletOn__Text", null);
    public static string UnexpectedImplementationOn__Text => ResourceManager.GetString("UnexpectedImplementationOn__Text", null);
    public static string UnexpectedInterfaceOn__Text => ResourceManager.GetString("UnexpectedInterfaceOn__Text", null);
    public static string UnexpectedOn__Text => ResourceManager.GetString("UnexpectedOn__Text", null);
    public static string UnexpectedPropertyOn__Text => ResourceManager.GetString("UnexpectedPropertyOn__Text", null);
    public static string UnexpectedProtocolOn__Text => ResourceManager.GetString("UnexpectedProtocolOn__Text", null);
    /// <summary>
    /// Each property reads the resources anew on every access. A caller that needs the same text
    /// many times can keep the returned string, which is an immutable .NET string.
    /// </summary>
    public static string AndroidSDKPlatformIsNotInstalled_Text => ResourceManager.GetString("AndroidSDKPlatformIsNotInstalled_Text", null);
    public static string AndroidSDK_Text => ResourceManager.GetString("AndroidSDK_Text", null);
    public static string ChangeTargetAPIVersion_Text => ResourceManager.GetString("ChangeTargetAPIVersion_Text", null);
    public static string DownloadAndInstallUWPSDK_Text => ResourceManager.GetString("DownloadAndInstallUWPSDK_Text", null);
    public static string InstallAndroidSDK_Text => ResourceManager.GetString("InstallAndroidSDK_Text", null);
    public static string OpenAndroidSDKManager_Text => ResourceManager.GetString("OpenAndroidSDKManager_Text", null);
    public static string OpenXamarinAndroidSDKRepositoryPage_Text => ResourceManager.GetString("OpenXamarinAndroidSDKRepositoryPage_Text", null);
    public static string RequiredPluginRiderXamarinAndroidSupport_Text => ResourceManager.GetString("RequiredPluginRiderXamarinAndroidSupport_Text", null);
    public static string XamarinDevelopmentUnderLinuxIsNotSupported_Text => ResourceManager.GetString("XamarinDevelopmentUnderLinuxIsNotSupported_Text", null);
    public static string XamarinSDK_Text => ResourceManager.GetString("XamarinSDK_Text", null);
    /// <summary>
    /// Xcode is spelled XCode in the first keys and Xcode here. ResourceManager lookups are
    /// case-sensitive unless IgnoreCase is set, so the two spellings name different entries.
    /// </summary>
    public static string CanNotFindXcodeInTheSystem_Text => ResourceManager.GetString("CanNotFindXcodeInTheSystem_Text", null);
    public static string ChangePathToXcodeInRiderSettings_Text => ResourceManager.GetString("ChangePathToXcodeInRiderSettings_Text", null);
    public static string DownloadXcode_Text => ResourceManager.GetString("DownloadXcode_Text", null);
    public static string Environment_Text => ResourceManager.GetString("Environment_Text", null);
    public static string InvalidXcodeInstallation_Text => ResourceManager.GetString("InvalidXcodeInstallation_Text", null);
    public static string SpecifiedXcodePath_PointsToInvalidXcode_Text => ResourceManager.GetString("SpecifiedXcodePath_PointsToInvalidXcode_Text", null);
    public static string TheRequiredXcodeVersionForInstalled_Text => ResourceManager.GetString("TheRequiredXcodeVersionForInstalled_Text", null);
    public static string UseXcodeSelectUtilityToChangeDefault_Text => ResourceManager.GetString("UseXcodeSelectUtilityToChangeDefault_Text", null);
    public static string XamarinSDKRequiresXcode_OrLater_Caption => ResourceManager.GetString("XamarinSDKRequiresXcode_OrLater_Caption", null);
    public static string TargetPlatform_ComboBox_Caption => ResourceManager.GetString("TargetPlatform_ComboBox_Caption", null);
    public static string MinimumPlatform_ComboBox_Caption => ResourceManager.GetString("MinimumPlatform_ComboBox_Caption", null);
    public static string TargetAndroidAPI_Text => ResourceManager.GetString("TargetAndroidAPI_Text", null);
    /// <summary>
    /// Today_Text and Yesterday_Text are plain lookups. Any choice between them by date is made by
    /// whoever reads them, not here.
    /// </summary>
    public static string Today_Text => ResourceManager.GetString("Today_Text", null);
    public static string Yesterday_Text => ResourceManager.GetString("Yesterday_Text", null);
    public static string Show_File_Text => ResourceManager.GetString("Show_File_Text", null);
    public static string SettingsCodeBehindGenerator_Text => ResourceManager.GetString("SettingsCodeBehindGenerator_Text", null);
    public static string GenerateCodeBehind_Text => ResourceManager.GetString("GenerateCodeBehind_Text", null);
    /// <summary>
    /// With a null culture, a read under de-DE looks first in the de-DE resources, then in de, then
    /// in the neutral ones. An entry missing from a satellite assembly therefore still shows in the
    /// neutral language.
    /// </summary>
    public static string UnableToInitializeHotReloadAgentIn__Text => ResourceManager.GetString("UnableToInitializeHotReloadAgentIn__Text", null);
    public static string HotReloadIsNotActive_Caption => ResourceManager.GetString("HotReloadIsNotActive_Caption", null);
    public static string HotReloadIsDisabled_Caption => ResourceManager.GetString("HotReloadIsDisabled_Caption", null);
    /// <summary>
    /// HotReloadIsNotActive_Caption, HotReloadIsDisabled_Caption and this text are separate
    /// entries, so changing the wording of one leaves the others untouched.
    /// </summary>
    public static string HotReloadDisabledDueToIOSLinkerSettings_Text => ResourceManager.GetString("HotReloadDisabledDueToIOSLinkerSettings_Text", null);
    public static string DebuggingOnAPhysicalIPhoneRequiresThe_Text => ResourceManager.GetString("DebuggingOnAPhysicalIPhoneRequiresThe_Text", null);
    public static string IPhoneShouldBeConnectedToTheSameNetwork_Text => ResourceManager.GetString("IPhoneShouldBeConnectedToTheSameNetwork_Text", null);
    public static string ResXGenerator_Text => ResourceManager.GetString("ResXGenerator_Text", null);
    public static string GenerateResources_Text => ResourceManager.GetString("GenerateResources_Text", null);
    public static string TheSelectedBuildConfigurationIsUsingSharedMono_Text => ResourceManager.GetString("TheSelectedBuildConfigurationIsUsingSharedMono_Text", null);
    /// <summary>
    /// AppsCannotBeArchivedWithout__Text sits in this piece, while
    /// AppsCannotBeArchivedWithThisProject_Caption sits in the archives piece. Both belong to one
    /// class, so callers reach either through Strings regardless of file.
    /// </summary>
    public static string AppsCannotBeArchivedWithout__Text => ResourceManager.GetString("AppsCannotBeArchivedWithout__Text", null);
    public static string AppsCannotBeArchivedWhenTheProjectDoes_Text => ResourceManager.GetString("AppsCannotBeArchivedWhenTheProjectDoes_Text", null);
    public static string ThePackageNameOfAnAndroidAppMustConsist_Text => ResourceManager.GetString("ThePackageNameOfAnAndroidAppMustConsist_Text", null);
    public static string AccessDeniedToFileOrDirectory__Text => ResourceManager.GetString("AccessDeniedToFileOrDirectory__Text", null);
    /// <summary>
    /// A property added at the end needs a matching entry in the neutral resources, or GetString
    /// returns null for it. A name already used in another piece of Strings fails to compile.
    /// </summary>
    public static string CannotCreateArchive_Caption => ResourceManager.GetString("CannotCreateArchive_Caption", null);
  }
}
