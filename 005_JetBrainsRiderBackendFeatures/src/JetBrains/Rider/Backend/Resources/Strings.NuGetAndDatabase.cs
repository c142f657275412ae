/*
 * Provides the text used by package advisory and license issues, the database project settings,
 * and the scaffolding dialogs for controllers, views, Razor pages and data contexts. Each static
 * property hands its own key and a null second argument to GetString on the class's
 * ResourceManager and returns the string unchanged. Nothing is cached or computed, so lookups
 * happen on every read, in any order, and this declaration keeps no state.
 */
namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the files of NuGet, the problems view, the database and scaffolding
  /// support and the folders beside them read and that no other piece of the
  /// class holds.
  /// </summary>
  public static partial class Strings
  {
    /// <summary>
    /// Advisory_1 and the two advisory properties below differ only by prefix or by the _1 suffix.
    /// Each suffix is part of its key, so each reads a separate entry.
    /// </summary>
    public static string Advisory_1 => ResourceManager.GetString("Advisory_1", null);
    public static string Checkmarx_advisory => ResourceManager.GetString("Checkmarx_advisory", null);
    public static string Checkmarx_advisory_1 => ResourceManager.GetString("Checkmarx_advisory_1", null);
    /// <summary>
    /// The _DescriptionText properties are plain lookups. Nothing here links Create, Edit, Delete,
    /// Details or List to any action; the names and keys only label texts.
    /// </summary>
    public static string EmptyWithoutModel_DescriptionText => ResourceManager.GetString("EmptyWithoutModel_DescriptionText", null);
    public static string Create_DescriptionText => ResourceManager.GetString("Create_DescriptionText", null);
    public static string Edit_DescriptionText => ResourceManager.GetString("Edit_DescriptionText", null);
    public static string Delete_DescriptionText => ResourceManager.GetString("Delete_DescriptionText", null);
    public static string Details_DescriptionText => ResourceManager.GetString("Details_DescriptionText", null);
    /// <summary>
    /// These four texts are separate lookups. Nothing here enforces an order among them or shows
    /// them together.
    /// </summary>
    public static string CheckAndInstallNuGetPackages_Text => ResourceManager.GetString("CheckAndInstallNuGetPackages_Text", null);
    public static string BuildingProject__Text => ResourceManager.GetString("BuildingProject__Text", null);
    public static string CheckAndInstallCodeGenerationTool_Text => ResourceManager.GetString("CheckAndInstallCodeGenerationTool_Text", null);
    public static string StartScaffolding__Text => ResourceManager.GetString("StartScaffolding__Text", null);
    /// <summary>
    /// Each IssueSubType key has a matching Title key only by naming convention. Adding a sub-type
    /// creates no Title property on its own, and each one needs its own line.
    /// </summary>
    public static string SafeCode_PackageLicense_IssueType => ResourceManager.GetString("SafeCode_PackageLicense_IssueType", null);
    public static string SafeCode_PackageLicense_IssueSubType_SPDXLicenseExpression => ResourceManager.GetString("SafeCode_PackageLicense_IssueSubType_SPDXLicenseExpression", null);
    public static string SafeCode_PackageLicense_Title_DisallowedSPDXLicenseExpression => ResourceManager.GetString("SafeCode_PackageLicense_Title_DisallowedSPDXLicenseExpression", null);
    public static string SafeCode_PackageLicense_IssueSubType_NonSPDX => ResourceManager.GetString("SafeCode_PackageLicense_IssueSubType_NonSPDX", null);
    public static string SafeCode_PackageLicense_Title_NonSPDX => ResourceManager.GetString("SafeCode_PackageLicense_Title_NonSPDX", null);
    public static string SafeCode_PackageLicense_IssueSubType_Unlicensed => ResourceManager.GetString("SafeCode_PackageLicense_IssueSubType_Unlicensed", null);
    public static string SafeCode_PackageLicense_Title_Unlicensed => ResourceManager.GetString("SafeCode_PackageLicense_Title_Unlicensed", null);
    /// <summary>
    /// Security has no suffix at all. Callers read it as Strings.Security, and a second member with
    /// that name in any declaration of Strings would not compile.
    /// </summary>
    public static string Security => ResourceManager.GetString("Security", null);
    /// <summary>
    /// SsdtIsNotInstalled_Text, the SqlProjects keys and SqlProjOptionPageTitle follow different
    /// naming styles. Each literal still has to repeat its property name exactly, letter case
    /// included.
    /// </summary>
    public static string SsdtIsNotInstalled_Text => ResourceManager.GetString("SsdtIsNotInstalled_Text", null);
    public static string SqlProjects_Tools_Header_Text => ResourceManager.GetString("SqlProjects_Tools_Header_Text", null);
    public static string SqlProjectsSsdtFolder_Text_Text => ResourceManager.GetString("SqlProjectsSsdtFolder_Text_Text", null);
    public static string SqlProjOptionPageTitle => ResourceManager.GetString("SqlProjOptionPageTitle", null);
    public static string List_DescriptionText => ResourceManager.GetString("List_DescriptionText", null);
    /// <summary>
    /// These two keys use sentence-like names with lower-case words. The literal copies them
    /// exactly, so a change in case on only one side reads a different key.
    /// </summary>
    public static string Vulnerable_Installed_Packages_Detected => ResourceManager.GetString("Vulnerable_Installed_Packages_Detected", null);
    public static string Solution_contains_vulnerable_packages_installed => ResourceManager.GetString("Solution_contains_vulnerable_packages_installed", null);
    public static string SqlProjectsSettingsSettingDescription => ResourceManager.GetString("SqlProjectsSettingsSettingDescription", null);
    public static string SsdtLocationSetting_Description => ResourceManager.GetString("SsdtLocationSetting_Description", null);
    public static string GeneratePageModelClass_DescriptionText => ResourceManager.GetString("GeneratePageModelClass_DescriptionText", null);
    public static string CreateAsAPartialView_DescriptionText => ResourceManager.GetString("CreateAsAPartialView_DescriptionText", null);
    public static string ReferenceScriptLibraries_DescriptionText => ResourceManager.GetString("ReferenceScriptLibraries_DescriptionText", null);
    /// <summary>
    /// Options_Text, _ReferenceScriptLibraries_Text and ReferenceScriptLibraries_DescriptionText
    /// are three distinct keys. The leading underscore and the suffix keep them from clashing as
    /// property names.
    /// </summary>
    public static string Options_Text => ResourceManager.GetString("Options_Text", null);
    public static string _ReferenceScriptLibraries_Text => ResourceManager.GetString("_ReferenceScriptLibraries_Text", null);
    /// <summary>
    /// Each kind of duplicate-name message has its own key: ItemWithName_AlreadyExists_Text,
    /// Controller_AlreadyExists_Text, View_AlreadyExists_Text, RazorPage_AlreadyExists_Text and
    /// Class_AlreadyExists_Text. Editing one text does not affect the others.
    /// </summary>
    public static string ItemWithName_AlreadyExists_Text => ResourceManager.GetString("ItemWithName_AlreadyExists_Text", null);
    public static string SpecifyAValidName_Text => ResourceManager.GetString("SpecifyAValidName_Text", null);
    public static string ControllerName_Text => ResourceManager.GetString("ControllerName_Text", null);
    public static string Controller_AlreadyExists_Text => ResourceManager.GetString("Controller_AlreadyExists_Text", null);
    public static string _ViewName_Text => ResourceManager.GetString("_ViewName_Text", null);
    public static string View_AlreadyExists_Text => ResourceManager.GetString("View_AlreadyExists_Text", null);
    public static string Razor_PageName_Text => ResourceManager.GetString("Razor_PageName_Text", null);
    public static string _ModelClass_Text => ResourceManager.GetString("_ModelClass_Text", null);
    public static string SpecifyAModelClass_Text => ResourceManager.GetString("SpecifyAModelClass_Text", null);
    /// <summary>
    /// The layout page prompts are four independent strings. This class returns each as stored and
    /// leaves any combining or formatting to the reader.
    /// </summary>
    public static string LayoutPagePathComment_Text => ResourceManager.GetString("LayoutPagePathComment_Text", null);
    public static string SpecifyAnExistingOrNewCSHTMLFileFrom_Text => ResourceManager.GetString("SpecifyAnExistingOrNewCSHTMLFileFrom_Text", null);
    public static string SpecifyAPathToAnExistingOrNewCSHTML_Text => ResourceManager.GetString("SpecifyAPathToAnExistingOrNewCSHTML_Text", null);
    public static string SelectAnExistingLayoutPageOrSpecify_Text => ResourceManager.GetString("SelectAnExistingLayoutPageOrSpecify_Text", null);
    public static string _UseALayoutPage_Text => ResourceManager.GetString("_UseALayoutPage_Text", null);
    public static string Template_Text => ResourceManager.GetString("Template_Text", null);
    public static string GenerateViews_DescriptionText => ResourceManager.GetString("GenerateViews_DescriptionText", null);
    public static string RazorPage_AlreadyExists_Text => ResourceManager.GetString("RazorPage_AlreadyExists_Text", null);
    public static string AddAPIControllerWithActionsUsingEntity_Text => ResourceManager.GetString("AddAPIControllerWithActionsUsingEntity_Text", null);
    /// <summary>
    /// Add_Text is a short, general key. Every reader of it gets the same entry, so changing its
    /// text changes it everywhere it is read.
    /// </summary>
    public static string Add_Text => ResourceManager.GetString("Add_Text", null);
    public static string Class_AlreadyExists_Text => ResourceManager.GetString("Class_AlreadyExists_Text", null);
    public static string AddDataContext_Text => ResourceManager.GetString("AddDataContext_Text", null);
    public static string NewDataContextType_Text => ResourceManager.GetString("NewDataContextType_Text", null);
    public static string _DataContextClass_Text => ResourceManager.GetString("_DataContextClass_Text", null);
    public static string SpecifyADataContextClass_Text => ResourceManager.GetString("SpecifyADataContextClass_Text", null);
    public static string AddMVCControllerWithActionsUsingEntity_Text => ResourceManager.GetString("AddMVCControllerWithActionsUsingEntity_Text", null);
    public static string AddRazorPage_Text => ResourceManager.GetString("AddRazorPage_Text", null);
    public static string AddRazorPageUsingEntityFramework_Text => ResourceManager.GetString("AddRazorPageUsingEntityFramework_Text", null);
    public static string AddRazorPageUsingEntityFrameworkCRUD_Text => ResourceManager.GetString("AddRazorPageUsingEntityFrameworkCRUD_Text", null);
    public static string GenerateRazorPagesUsingEntityFramework_Text => ResourceManager.GetString("GenerateRazorPagesUsingEntityFramework_Text", null);
    public static string AddMVCView_Text => ResourceManager.GetString("AddMVCView_Text", null);
    /// <summary>
    /// The last two error texts follow the same pattern. Each read calls GetString again, and the
    /// result goes back to the caller as is.
    /// </summary>
    public static string TheProjectFileParsingError_Text => ResourceManager.GetString("TheProjectFileParsingError_Text", null);
    public static string TheTargetExecutionError_Text => ResourceManager.GetString("TheTargetExecutionError_Text", null);
  }
}
