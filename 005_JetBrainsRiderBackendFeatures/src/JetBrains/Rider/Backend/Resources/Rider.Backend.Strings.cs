/*
 * Gives a fixed set of named strings as static read-only properties. The properties pass a key
 * spelled like their own name to ResourceManager.GetString and return its result unchanged. No
 * property stores state or keeps a result, so every read repeats the lookup. The properties share
 * nothing but the ResourceManager member and need no call order. They form groups only by shared
 * name prefixes, and no property refers to another.
 */
namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// I18n strings for the Rider.Backend module
  /// </summary>
  public static partial class Strings
  {
    /// <summary>
    /// The Project_Template_Option_ properties join a shared prefix with an opaque suffix, and the
    /// whole name is the lookup key. The key is a string literal, so a refactoring rename of the
    /// property leaves it unchanged. Any rename must change the property name, the literal and the
    /// resource entry together. If they differ, the getter looks up a key that no longer matches.
    /// The suffixes are used exactly as written; read nothing into them.
    /// </summary>
    public static string Project_Template_Option_TWFjIENhdGFseXN0IEFwcGxpY2F0aW9u {
      get {
        return ResourceManager.GetString("Project_Template_Option_TWFjIENhdGFseXN0IEFwcGxpY2F0aW9u", null);
      }
    }
      
    /// <summary>
    /// The suffix differs from the one above only in its tail. The two keys stay distinct because
    /// the lookup compares the whole literal.
    /// </summary>
    public static string Project_Template_Option_TWFjIENhdGFseXN0IEJpbmRpbmcgTGlicmFyeQEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_TWFjIENhdGFseXN0IEJpbmRpbmcgTGlicmFyeQEQEQ", null);
      }
    }
      
    public static string Project_Template_Option_TWFjIENhdGFseXN0IENsYXNzIExpYnJhcnkEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_TWFjIENhdGFseXN0IENsYXNzIExpYnJhcnkEQ", null);
      }
    }
      
    public static string Project_Template_Option_Lk5FVCBNQVVJIEFwcAEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_Lk5FVCBNQVVJIEFwcAEQEQ", null);
      }
    }
      
    public static string Project_Template_Option_Lk5FVCBNQVVJIEJsYXpvciBBcHAEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_Lk5FVCBNQVVJIEJsYXpvciBBcHAEQ", null);
      }
    }
      
    public static string Project_Template_Option_Lk5FVCBNQVVJIENsYXNzIExpYnJhcnkEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_Lk5FVCBNQVVJIENsYXNzIExpYnJhcnkEQ", null);
      }
    }
      
    public static string Project_Template_Option_WGFtYXJpbiBGb3JtcwEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_WGFtYXJpbiBGb3JtcwEQEQ", null);
      }
    }
      
    public static string Project_Template_Option_QmluZGluZ3MgTGlicmFyeQEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_QmluZGluZ3MgTGlicmFyeQEQEQ", null);
      }
    }
      
    public static string Project_Template_Option_Q2xhc3MgTGlicmFyeQEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_Q2xhc3MgTGlicmFyeQEQEQ", null);
      }
    }
      
    public static string Project_Template_Option_QW5kcm9pZAEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_QW5kcm9pZAEQEQ", null);
      }
    }
      
    /// <summary>
    /// A short suffix is handled the same way as the longer ones. The getter passes the literal as
    /// it is, and its length changes nothing.
    /// </summary>
    public static string Project_Template_Option_aU9T {
      get {
        return ResourceManager.GetString("Project_Template_Option_aU9T", null);
      }
    }
      
    public static string Project_Template_Option_bWFjT1MEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_bWFjT1MEQ", null);
      }
    }
      
    public static string Project_Template_Option_dHZPUwEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_dHZPUwEQEQ", null);
      }
    }
      
    public static string Project_Template_Option_Lk5FVCBTdGFuZGFyZAEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_Lk5FVCBTdGFuZGFyZAEQEQ", null);
      }
    }
      
    public static string Project_Template_Option_U2hhcmVkIExpYnJhcnkEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_U2hhcmVkIExpYnJhcnkEQ", null);
      }
    }
      
    public static string Project_Template_Option_WGFtYXJpbi5Gb3JtcwEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_WGFtYXJpbi5Gb3JtcwEQEQ", null);
      }
    }
      
    public static string Project_Template_Option_WGFtYXJpbi5OYXRpdmUEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_WGFtYXJpbi5OYXRpdmUEQ", null);
      }
    }
      
    public static string Project_Template_Option_Q3Jvc3MgUGxhdGZvcm0EQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_Q3Jvc3MgUGxhdGZvcm0EQ", null);
      }
    }
      
    public static string Project_Template_Option_TmF0aXZl {
      get {
        return ResourceManager.GetString("Project_Template_Option_TmF0aXZl", null);
      }
    }
      
    public static string Project_Template_Option_V2VhcgEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_V2VhcgEQEQ", null);
      }
    }
      
    public static string Project_Template_Option_d2F0Y2hPUwEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_d2F0Y2hPUwEQEQ", null);
      }
    }
      
    public static string Project_Template_Option_Q3Jvc3MgUGxhdGZvcm0gVUkEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_Q3Jvc3MgUGxhdGZvcm0gVUkEQ", null);
      }
    }
      
    /// <summary>
    /// Even a very short key goes through the same lookup with a null culture argument. Nothing
    /// here checks the length or form of the key.
    /// </summary>
    public static string Project_Template_Option_VkIEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_VkIEQ", null);
      }
    }
      
    public static string Project_Template_Option_RW1wdHkEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_RW1wdHkEQ", null);
      }
    }
      
    public static string Project_Template_Option_VVdQIEFwcGxpY2F0aW9u {
      get {
        return ResourceManager.GetString("Project_Template_Option_VVdQIEFwcGxpY2F0aW9u", null);
      }
    }
      
    public static string Project_Template_Option_V2luZG93cyBGb3JtcyBBcHBsaWNhdGlvbgEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_V2luZG93cyBGb3JtcyBBcHBsaWNhdGlvbgEQEQ", null);
      }
    }
      
    public static string Project_Template_Option_V1BGIEFwcGxpY2F0aW9u {
      get {
        return ResourceManager.GetString("Project_Template_Option_V1BGIEFwcGxpY2F0aW9u", null);
      }
    }
      
    public static string Project_Template_Option_TlVuaXQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_TlVuaXQEQ", null);
      }
    }
      
    public static string Project_Template_Option_eFVuaXQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_eFVuaXQEQ", null);
      }
    }
      
    public static string Project_Template_Option_RHluYW1pYyBMaWJyYXJ5 {
      get {
        return ResourceManager.GetString("Project_Template_Option_RHluYW1pYyBMaWJyYXJ5", null);
      }
    }
      
    public static string Project_Template_Option_U3RhdGljIExpYnJhcnkEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_U3RhdGljIExpYnJhcnkEQ", null);
      }
    }
      
    public static string Project_Template_Option_RiMEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_RiMEQ", null);
      }
    }
      
    public static string Project_Template_Option_TVNUZXN0 {
      get {
        return ResourceManager.GetString("Project_Template_Option_TVNUZXN0", null);
      }
    }
      
    public static string Project_Template_Option_Qmxhem9yIFNlcnZlciBBcHAEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_Qmxhem9yIFNlcnZlciBBcHAEQ", null);
      }
    }
      
    public static string Project_Template_Option_Qmxhem9yIFNlcnZlciBBcHAgRW1wdHkEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_Qmxhem9yIFNlcnZlciBBcHAgRW1wdHkEQ", null);
      }
    }
      
    public static string Project_Template_Option_Qmxhem9yIFdlYkFzc2VtYmx5IEFwcAEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_Qmxhem9yIFdlYkFzc2VtYmx5IEFwcAEQEQ", null);
      }
    }
      
    public static string Project_Template_Option_Qmxhem9yIFdlYkFzc2VtYmx5IEFwcCBFbXB0eQEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_Qmxhem9yIFdlYkFzc2VtYmx5IEFwcCBFbXB0eQEQEQ", null);
      }
    }
      
    public static string Project_Template_Option_Z1JQQyBTZXJ2aWNl {
      get {
        return ResourceManager.GetString("Project_Template_Option_Z1JQQyBTZXJ2aWNl", null);
      }
    }
      
    public static string Project_Template_Option_UmF6b3IgQ2xhc3MgTGlicmFyeQEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_UmF6b3IgQ2xhc3MgTGlicmFyeQEQEQ", null);
      }
    }
      
    public static string Project_Template_Option_V2ViIEFQSQEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_V2ViIEFQSQEQEQ", null);
      }
    }
      
    public static string Project_Template_Option_V2ViIEFwcAEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_V2ViIEFwcAEQEQ", null);
      }
    }
      
    /// <summary>
    /// The longest key in the group still follows the same pattern: the property name and the
    /// literal are identical. A mismatch would not show until this property is read.
    /// </summary>
    public static string Project_Template_Option_V2ViIEFwcCAoTW9kZWwtVmlldy1Db250cm9sbGVyKQEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_V2ViIEFwcCAoTW9kZWwtVmlldy1Db250cm9sbGVyKQEQEQ", null);
      }
    }
      
    public static string Project_Template_Option_d2l0aCBBbmd1bGFy {
      get {
        return ResourceManager.GetString("Project_Template_Option_d2l0aCBBbmd1bGFy", null);
      }
    }
      
    public static string Project_Template_Option_d2l0aCBSZWFjdC5qcwEQEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_d2l0aCBSZWFjdC5qcwEQEQ", null);
      }
    }
      
    public static string Project_Template_Option_V2luZG93cyBGb3JtcyBBcHAEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_V2luZG93cyBGb3JtcyBBcHAEQ", null);
      }
    }
      
    public static string Project_Template_Option_V2luZG93cyBGb3JtcyBDbGFzcyBMaWJyYXJ5 {
      get {
        return ResourceManager.GetString("Project_Template_Option_V2luZG93cyBGb3JtcyBDbGFzcyBMaWJyYXJ5", null);
      }
    }
      
    public static string Project_Template_Option_V2luZG93cyBGb3JtcyBDb250cm9sIExpYnJhcnkEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_V2luZG93cyBGb3JtcyBDb250cm9sIExpYnJhcnkEQ", null);
      }
    }
      
    public static string Project_Template_Option_V1BGIENsYXNzIExpYnJhcnkEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_V1BGIENsYXNzIExpYnJhcnkEQ", null);
      }
    }
      
    public static string Project_Template_Option_V1BGIEN1c3RvbSBDb250cm9sIExpYnJhcnkEQ {
      get {
        return ResourceManager.GetString("Project_Template_Option_V1BGIEN1c3RvbSBDb250cm9sIExpYnJhcnkEQ", null);
      }
    }
      
    public static string Project_Template_Option_V1BGIFVzZXIgQ29udHJvbCBMaWJyYXJ5 {
      get {
        return ResourceManager.GetString("Project_Template_Option_V1BGIFVzZXIgQ29udHJvbCBMaWJyYXJ5", null);
      }
    }
      
    /// <summary>
    /// These five SolutionBuilderHost_GetProgressTitle_ properties share a prefix. Each returns one
    /// text on its own, and no property here combines or formats them.
    /// </summary>
    public static string SolutionBuilderHost_GetProgressTitle_solution {
      get {
        return ResourceManager.GetString("SolutionBuilderHost_GetProgressTitle_solution", null);
      }
    }
      
    public static string SolutionBuilderHost_GetProgressTitle_selected_projects {
      get {
        return ResourceManager.GetString("SolutionBuilderHost_GetProgressTitle_selected_projects", null);
      }
    }
      
    public static string SolutionBuilderHost_GetProgressTitle_Build {
      get {
        return ResourceManager.GetString("SolutionBuilderHost_GetProgressTitle_Build", null);
      }
    }
      
    public static string SolutionBuilderHost_GetProgressTitle_Rebuild {
      get {
        return ResourceManager.GetString("SolutionBuilderHost_GetProgressTitle_Rebuild", null);
      }
    }
      
    public static string SolutionBuilderHost_GetProgressTitle_Clean {
      get {
        return ResourceManager.GetString("SolutionBuilderHost_GetProgressTitle_Clean", null);
      }
    }
      
    /// <summary>
    /// This property and the next differ only by the word Naming in the key. They are separate
    /// entries, and reading one never falls back to the other.
    /// </summary>
    public static string ConfigFileOverridesSettingsMessage {
      get {
        return ResourceManager.GetString("ConfigFileOverridesSettingsMessage", null);
      }
    }
      
    public static string ConfigFileOverridesNamingSettingsMessage {
      get {
        return ResourceManager.GetString("ConfigFileOverridesNamingSettingsMessage", null);
      }
    }
      
    /// <summary>
    /// Like every getter here, this one returns the looked-up text as is. It does no trimming,
    /// formatting or null check.
    /// </summary>
    public static string AutoDetectAndConfigureFormattingTip {
      get {
        return ResourceManager.GetString("AutoDetectAndConfigureFormattingTip", null);
      }
    }
      
    /// <summary>
    /// The SqlProj_ properties form the largest message group after the template options. Each
    /// getter returns raw text. If a text holds format placeholders, the caller must fill them,
    /// because no argument is taken here.
    /// </summary>
    public static string SqlProj_Project_Not_Ready {
      get {
        return ResourceManager.GetString("SqlProj_Project_Not_Ready", null);
      }
    }
      
    /// <summary>
    /// From here the SqlProj_ProjectUpdate_ keys follow a Cannot_ verb object pattern. Each one
    /// maps to exactly one lookup, and they share no code beyond the ResourceManager call.
    /// </summary>
    public static string SqlProj_ProjectUpdate_Failed {
      get {
        return ResourceManager.GetString("SqlProj_ProjectUpdate_Failed", null);
      }
    }
      
    public static string SqlProj_ProjectUpdate_Cannot_Create_File {
      get {
        return ResourceManager.GetString("SqlProj_ProjectUpdate_Cannot_Create_File", null);
      }
    }
      
    public static string SqlProj_ProjectUpdate_Cannot_Delete_File {
      get {
        return ResourceManager.GetString("SqlProj_ProjectUpdate_Cannot_Delete_File", null);
      }
    }
      
    public static string SqlProj_ProjectUpdate_Cannot_Update_File {
      get {
        return ResourceManager.GetString("SqlProj_ProjectUpdate_Cannot_Update_File", null);
      }
    }
      
    public static string SqlProj_ProjectUpdate_Cannot_Create_Reference {
      get {
        return ResourceManager.GetString("SqlProj_ProjectUpdate_Cannot_Create_Reference", null);
      }
    }
      
    public static string SqlProj_ProjectUpdate_Cannot_Update_Reference {
      get {
        return ResourceManager.GetString("SqlProj_ProjectUpdate_Cannot_Update_Reference", null);
      }
    }
      
    public static string SqlProj_ProjectUpdate_Cannot_Remove_Reference {
      get {
        return ResourceManager.GetString("SqlProj_ProjectUpdate_Cannot_Remove_Reference", null);
      }
    }
      
    /// <summary>
    /// The three MsBuild_Item keys write MsBuild in this exact casing. A resource entry cased
    /// differently would not match this literal.
    /// </summary>
    public static string SqlProj_ProjectUpdate_Cannot_Add_MsBuild_Item {
      get {
        return ResourceManager.GetString("SqlProj_ProjectUpdate_Cannot_Add_MsBuild_Item", null);
      }
    }
      
    public static string SqlProj_ProjectUpdate_Cannot_Update_MsBuild_Item {
      get {
        return ResourceManager.GetString("SqlProj_ProjectUpdate_Cannot_Update_MsBuild_Item", null);
      }
    }
      
    public static string SqlProj_ProjectUpdate_Cannot_Remove_MsBuild_Item {
      get {
        return ResourceManager.GetString("SqlProj_ProjectUpdate_Cannot_Remove_MsBuild_Item", null);
      }
    }
      
    public static string SqlProj_ProjectUpdate_Cannot_Set_Project_Properties {
      get {
        return ResourceManager.GetString("SqlProj_ProjectUpdate_Cannot_Set_Project_Properties", null);
      }
    }
      
    /// <summary>
    /// This key and the Project_Is_Readonly key after it close the SqlProj_ group. They are read
    /// the same way as the rest.
    /// </summary>
    public static string SqlProj_ProjectUpdate_Project_Files_Update_Failure {
      get {
        return ResourceManager.GetString("SqlProj_ProjectUpdate_Project_Files_Update_Failure", null);
      }
    }
      
    public static string SqlProj_ProjectUpdate_Project_Is_Readonly {
      get {
        return ResourceManager.GetString("SqlProj_ProjectUpdate_Project_Is_Readonly", null);
      }
    }
      
    /// <summary>
    /// These two UwpDeploy_ keys differ only by the word Attempt. The getters keep them apart, and
    /// reading one does not read the other.
    /// </summary>
    public static string UwpDeploy_UnableToCopyAttempt_Message {
      get {
        return ResourceManager.GetString("UwpDeploy_UnableToCopyAttempt_Message", null);
      }
    }
      
    public static string UwpDeploy_UnableToCopy_Message {
      get {
        return ResourceManager.GetString("UwpDeploy_UnableToCopy_Message", null);
      }
    }
      
    public static string ScaffoldItemCommandFailed {
      get {
        return ResourceManager.GetString("ScaffoldItemCommandFailed", null);
      }
    }
      
    /// <summary>
    /// VBLanguageLevel_Caption and VBLanguageLevel_ToolTip are separate keys that share a prefix.
    /// Each read does its own lookup.
    /// </summary>
    public static string VBLanguageLevel_Caption {
      get {
        return ResourceManager.GetString("VBLanguageLevel_Caption", null);
      }
    }
      
    public static string VBLanguageLevel_ToolTip {
      get {
        return ResourceManager.GetString("VBLanguageLevel_ToolTip", null);
      }
    }
      
    public static string SpellChecking_FixTypo {
      get {
        return ResourceManager.GetString("SpellChecking_FixTypo", null);
      }
    }
      
    public static string UsagesOptionsPageTitle {
      get {
        return ResourceManager.GetString("UsagesOptionsPageTitle", null);
      }
    }
      
    /// <summary>
    /// The casing of this name, with its lower-case segment, is part of the key. It must stay
    /// exactly as written, both here and in the resource entry.
    /// </summary>
    public static string GoToUsageIfThereIsOnly_oneResultNavigate_Text {
      get {
        return ResourceManager.GetString("GoToUsageIfThereIsOnly_oneResultNavigate_Text", null);
      }
    }
      
    public static string FindGenericTypeUsagesBehaviour_ComboEnum_Caption {
      get {
        return ResourceManager.GetString("FindGenericTypeUsagesBehaviour_ComboEnum_Caption", null);
      }
    }
      
    public static string GoToBaseInheritorIfThereIsOnlyOneResult_Text {
      get {
        return ResourceManager.GetString("GoToBaseInheritorIfThereIsOnlyOneResult_Text", null);
      }
    }
      
    public static string SmartGoTo_DeclarationBehavior_ComboEnum_Caption {
      get {
        return ResourceManager.GetString("SmartGoTo_DeclarationBehavior_ComboEnum_Caption", null);
      }
    }
      
    public static string Diagram_Compare_Current_With {
      get {
        return ResourceManager.GetString("Diagram_Compare_Current_With", null);
      }
    }
      
    /// <summary>
    /// The next two properties share the FoldingsHighlighterGroup suffix but are separate keys. One
    /// does not stand in for the other.
    /// </summary>
    public static string AspNetFoldingsHighlighterGroup {
      get {
        return ResourceManager.GetString("AspNetFoldingsHighlighterGroup", null);
      }
    }
      
    public static string RazorFoldingsHighlighterGroup {
      get {
        return ResourceManager.GetString("RazorFoldingsHighlighterGroup", null);
      }
    }

    public static string UpdateTypeDependenciesMap_Text {
      get {
        return ResourceManager.GetString("UpdateTypeDependenciesMap_Text", null);
      }
    }
      
    public static string LanguageVersion_Text {
      get {
        return ResourceManager.GetString("LanguageVersion_Text", null);
      }
    }
      
    /// <summary>
    /// Only one stored text backs this key. The getter takes no count, so choosing between singular
    /// and plural wording is not done here.
    /// </summary>
    public static string FileAlreadyExists_Plural {
      get {
        return ResourceManager.GetString("FileAlreadyExists_Plural", null);
      }
    }
      
    /// <summary>
    /// This property and the five that follow (ShortName, Identity, GroupID, Author,
    /// Classifications and DefaultLanguage) each map a _Text key to a single lookup.
    /// </summary>
    public static string ShortName_Text {
      get {
        return ResourceManager.GetString("ShortName_Text", null);
      }
    }
      
    public static string Identity_Text {
      get {
        return ResourceManager.GetString("Identity_Text", null);
      }
    }
      
    public static string GroupID_Text {
      get {
        return ResourceManager.GetString("GroupID_Text", null);
      }
    }
      
    public static string Author_Text {
      get {
        return ResourceManager.GetString("Author_Text", null);
      }
    }
      
    public static string Classifications_Text {
      get {
        return ResourceManager.GetString("Classifications_Text", null);
      }
    }
      
    public static string DefaultLanguage_Text {
      get {
        return ResourceManager.GetString("DefaultLanguage_Text", null);
      }
    }
    /// <summary>
    /// From here on, each getter is written on one line and calls GetString with the key alone. The
    /// properties above pass null as a second argument. The result is returned as is in both forms.
    /// </summary>
    public static string ShowTypeDependencyDiagramEapActionText { get { return ResourceManager.GetString("ShowTypeDependencyDiagramEapActionText"); } }
    /// <summary>
    /// The RiderUsageLocalizer_ToLocalizedString_ properties share one prefix. A double underscore
    /// in a name is part of the key, so Dynamic__smart_ and Dynamic__other_ must keep both
    /// underscores to match their entries.
    /// </summary>
    public static string RiderUsageLocalizer_ToLocalizedString_Generated { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Generated"); } }
    public static string RiderUsageLocalizer_ToLocalizedString_Related_Symbols { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Related_Symbols"); } }
    public static string RiderUsageLocalizer_ToLocalizedString_Related_Usages { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Related_Usages"); } }
    public static string RiderUsageLocalizer_ToLocalizedString_Dynamic { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Dynamic"); } }
    public static string RiderUsageLocalizer_ToLocalizedString_Documentation { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Documentation"); } }
    public static string RiderUsageLocalizer_ToLocalizedString_Dynamic__smart_ { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Dynamic__smart_"); } }
    public static string RiderUsageLocalizer_ToLocalizedString_Dynamic__other_ { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Dynamic__other_"); } }
    public static string RiderUsageLocalizer_ToLocalizedString_Other { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Other"); } }
    public static string RiderUsageLocalizer_ToLocalizedString_DependentCode { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_DependentCode"); } }
    public static string RiderUsageLocalizer_ToLocalizedString_MacroBody { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_MacroBody"); } }
    public static string RiderUsageLocalizer_ToLocalizedString_InactiveCode { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_InactiveCode"); } }
    public static string RiderUsageLocalizer_ToLocalizedString_Textual { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Textual"); } }
    public static string RiderUsageLocalizer_ToLocalizedString_Textual__fuzzy_ { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Textual__fuzzy_"); } }
    public static string RiderUsageLocalizer_ToLocalizedString_Compiled { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Compiled"); } }
    public static string RiderUsageLocalizer_ToLocalizedString_Extension_for_objects { get { return ResourceManager.GetString("RiderUsageLocalizer_ToLocalizedString_Extension_for_objects"); } }
    /// <summary>
    /// ILCode_Text and ShowILCode_Text are two separate keys. Neither is built from the other, and
    /// each read is its own lookup.
    /// </summary>
    public static string ILCode_Text { get { return ResourceManager.GetString("ILCode_Text"); } }
    public static string ShowILCode_Text { get { return ResourceManager.GetString("ShowILCode_Text"); } }
  }
}
