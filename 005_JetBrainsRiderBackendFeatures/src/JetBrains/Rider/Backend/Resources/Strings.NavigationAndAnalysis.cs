/*
 * Returns the text of options pages, progress messages, usage grouping labels and error prompts by
 * passing each property's key and a null second argument to GetString on the class's
 * ResourceManager. The result is returned as is, without caching or formatting, so each read
 * performs a fresh lookup and the class keeps no state that could go stale.
 */
namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the files of the navigation and analysis features read and that no other piece of the class holds.
  /// </summary>
  public static partial class Strings
  {
    /// <summary>
    /// The SafeCode_Options_ properties share a prefix only by name. Each is its own lookup, and
    /// nothing here checks that an entry exists for every one of them.
    /// </summary>
    public static string SafeCode_Options_Settings_DefaultValuesName => ResourceManager.GetString("SafeCode_Options_Settings_DefaultValuesName", null);
    public static string SafeCode_Options_Settings_Description => ResourceManager.GetString("SafeCode_Options_Settings_Description", null);
    public static string SafeCode_Options_Settings_LicenseEntriesDescription => ResourceManager.GetString("SafeCode_Options_Settings_LicenseEntriesDescription", null);
    public static string SafeCode_Options_Name => ResourceManager.GetString("SafeCode_Options_Name", null);
    public static string SafeCode_Options_PackageLicense_LicenseHeaderText => ResourceManager.GetString("SafeCode_Options_PackageLicense_LicenseHeaderText", null);
    public static string SafeCode_Options_PackageLicense_LicenseStatusList_Description => ResourceManager.GetString("SafeCode_Options_PackageLicense_LicenseStatusList_Description", null);
    public static string SafeCode_Options_PackageLicense_LicenseStatusList_DiagnosticsStatusColumnName => ResourceManager.GetString("SafeCode_Options_PackageLicense_LicenseStatusList_DiagnosticsStatusColumnName", null);
    public static string SafeCode_Options_PackageLicense_LicenseStatusList_LicenceIdColumnName => ResourceManager.GetString("SafeCode_Options_PackageLicense_LicenseStatusList_LicenceIdColumnName", null);
    public static string SafeCode_Options_PackageLicense_LicenseStatusList_ReadMoreLink => ResourceManager.GetString("SafeCode_Options_PackageLicense_LicenseStatusList_ReadMoreLink", null);
    public static string SafeCode_Options_RegistryFlagDisabledMessage => ResourceManager.GetString("SafeCode_Options_RegistryFlagDisabledMessage", null);
    /// <summary>
    /// LoadingTypeHierarchy_Text and the progress texts below are returned raw, so any formatting
    /// or value insertion is left to the code that reads them.
    /// </summary>
    public static string LoadingTypeHierarchy_Text => ResourceManager.GetString("LoadingTypeHierarchy_Text", null);
    public static string SolutionAnalysis_Loading_Analysis_Results_Text => ResourceManager.GetString("SolutionAnalysis_Loading_Analysis_Results_Text", null);
    public static string SolutionAnalysis_Analyzing_Files_Text => ResourceManager.GetString("SolutionAnalysis_Analyzing_Files_Text", null);
    /// <summary>
    /// SolutionAnalysis_Analyzing_Files_Text and SolutionAnalysis_Analyzing_Files_N_Text are
    /// distinct keys. This class never chooses between them, and the reader picks the one it wants.
    /// </summary>
    public static string SolutionAnalysis_Analyzing_Files_N_Text => ResourceManager.GetString("SolutionAnalysis_Analyzing_Files_N_Text", null);
    public static string FormattingIssueReport_Text => ResourceManager.GetString("FormattingIssueReport_Text", null);
    public static string NextError_Text => ResourceManager.GetString("NextError_Text", null);
    public static string PreviousError_Text => ResourceManager.GetString("PreviousError_Text", null);
    /// <summary>
    /// The underscore inside NewN_ame_Text, like the double underscore in IOError__Text, belongs to
    /// the key. Dropping it from either the name or the literal stops the two from matching.
    /// </summary>
    public static string NewN_ame_Text => ResourceManager.GetString("NewN_ame_Text", null);
    public static string DirectoryWithTheMatchingName_Exists_Text => ResourceManager.GetString("DirectoryWithTheMatchingName_Exists_Text", null);
    public static string IOError__Text => ResourceManager.GetString("IOError__Text", null);
    public static string UnableToPerformRefactoring_Caption => ResourceManager.GetString("UnableToPerformRefactoring_Caption", null);
    public static string UpdatingCaches_Text => ResourceManager.GetString("UpdatingCaches_Text", null);
    public static string Unloaded_Text => ResourceManager.GetString("Unloaded_Text", null);
    /// <summary>
    /// The nine UsageGrouping_ properties are independent lookups. Their order here has no effect
    /// on the code, because each is reached by its own name.
    /// </summary>
    public static string UsageGrouping_OccurrenceType_Text => ResourceManager.GetString("UsageGrouping_OccurrenceType_Text", null);
    public static string UsageGrouping_SectionType_Text => ResourceManager.GetString("UsageGrouping_SectionType_Text", null);
    public static string UsageGrouping_SolutionFolder_Text => ResourceManager.GetString("UsageGrouping_SolutionFolder_Text", null);
    public static string UsageGrouping_Project_Text => ResourceManager.GetString("UsageGrouping_Project_Text", null);
    public static string UsageGrouping_Directory_Text => ResourceManager.GetString("UsageGrouping_Directory_Text", null);
    public static string UsageGrouping_File_Text => ResourceManager.GetString("UsageGrouping_File_Text", null);
    public static string UsageGrouping_Namespace_Text => ResourceManager.GetString("UsageGrouping_Namespace_Text", null);
    public static string UsageGrouping_Type_Text => ResourceManager.GetString("UsageGrouping_Type_Text", null);
    public static string UsageGrouping_Member_Text => ResourceManager.GetString("UsageGrouping_Member_Text", null);
    /// <summary>
    /// SearchTarget_Text and SearchTargets_Text differ by a single letter. Each reads its own
    /// entry, and this class does not pick one by count.
    /// </summary>
    public static string SearchTarget_Text => ResourceManager.GetString("SearchTarget_Text", null);
    public static string SearchTargets_Text => ResourceManager.GetString("SearchTargets_Text", null);
    /// <summary>
    /// Like every property in this declaration, this one has only a getter, so callers can read the
    /// text but never assign it.
    /// </summary>
    public static string WaitingForCachesToBeBuilt_Text => ResourceManager.GetString("WaitingForCachesToBeBuilt_Text", null);
  }
}
