/*
 * Supplies the text for project runtime and web server messages, web and server settings captions,
 * run gutter marks, installer output types and language option combo boxes. Every static property
 * passes its key and a null second argument to GetString on the class's ResourceManager and
 * returns the result directly. No field or cache is kept, so the texts are looked up anew on each
 * read and there is no required call order.
 */
namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the files of the project model, solution builder, web, Docker and
  /// the folders beside them read and that no other piece of the class holds.
  /// </summary>
  public static partial class Strings
  {
    /// <summary>
    /// The property names read like sentences, yet the literal must still repeat each one exactly,
    /// including case such as the T in IsnT.
    /// </summary>
    public static string ActiveRuntimeIsnTSelectedPleaseSelect_Text => ResourceManager.GetString("ActiveRuntimeIsnTSelectedPleaseSelect_Text", null);
    public static string IISExpressIsNotSupportedOnCurrentOperating_Text => ResourceManager.GetString("IISExpressIsNotSupportedOnCurrentOperating_Text", null);
    public static string IISExpressNotFoundToGetItPleaseVisit_Text => ResourceManager.GetString("IISExpressNotFoundToGetItPleaseVisit_Text", null);
    /// <summary>
    /// The _Linux_Text and _Macos_Text variants are separate keys. This class never picks one by
    /// operating system, so the caller reads whichever it needs.
    /// </summary>
    public static string RiderWasUnableToLocateTheXSPServerThat_Linux_Text => ResourceManager.GetString("RiderWasUnableToLocateTheXSPServerThat_Linux_Text", null);
    public static string RiderWasUnableToLocateTheXSPServerThat_Macos_Text => ResourceManager.GetString("RiderWasUnableToLocateTheXSPServerThat_Macos_Text", null);
    /// <summary>
    /// The three underscores in Unknown___Text are part of both the name and the key, and both
    /// sides must keep the same count.
    /// </summary>
    public static string Unknown___Text => ResourceManager.GetString("Unknown___Text", null);
    public static string InitializeDockerSupport_Text => ResourceManager.GetString("InitializeDockerSupport_Text", null);
    /// <summary>
    /// The leading underscore is kept in the key literal as well, so the property and its entry
    /// stay matched only while both carry it.
    /// </summary>
    public static string _NUnlockDirectoryAndRestartRiderToFix_Text => ResourceManager.GetString("_NUnlockDirectoryAndRestartRiderToFix_Text", null);
    public static string IISExpressExecutable_NotFound_Text => ResourceManager.GetString("IISExpressExecutable_NotFound_Text", null);
    public static string ASPNETCoreIISModuleNotFound_Text => ResourceManager.GetString("ASPNETCoreIISModuleNotFound_Text", null);
    public static string CannotGenerateTheConfigurationFile_Text => ResourceManager.GetString("CannotGenerateTheConfigurationFile_Text", null);
    /// <summary>
    /// These caption and title keys each map to one entry. Their alphabetical order here has no
    /// effect on the text returned.
    /// </summary>
    public static string AnonymousAuthentication_Caption => ResourceManager.GetString("AnonymousAuthentication_Caption", null);
    public static string ApplicationRootURL_Caption => ResourceManager.GetString("ApplicationRootURL_Caption", null);
    public static string CreateVirtualDirectory_Text => ResourceManager.GetString("CreateVirtualDirectory_Text", null);
    public static string DevelopmentPort_Caption => ResourceManager.GetString("DevelopmentPort_Caption", null);
    public static string GenerateApplicationhostConfig_Caption => ResourceManager.GetString("GenerateApplicationhostConfig_Caption", null);
    /// <summary>
    /// ManagedPipelineMode_Text, ManagedPipelineMode_Classic_Text and
    /// ManagedPipelineMode_Integrated_Text share a prefix but are three separate lookups.
    /// </summary>
    public static string ManagedPipelineMode_Classic_Text => ResourceManager.GetString("ManagedPipelineMode_Classic_Text", null);
    public static string ManagedPipelineMode_Integrated_Text => ResourceManager.GetString("ManagedPipelineMode_Integrated_Text", null);
    public static string ManagedPipelineMode_Text => ResourceManager.GetString("ManagedPipelineMode_Text", null);
    public static string NTLMAuthentication_Caption => ResourceManager.GetString("NTLMAuthentication_Caption", null);
    public static string OpenApplicationhostConfigInTheEditor_Text => ResourceManager.GetString("OpenApplicationhostConfigInTheEditor_Text", null);
    public static string OverrideApplicationRoot_Caption => ResourceManager.GetString("OverrideApplicationRoot_Caption", null);
    public static string Properties_PropertyTabCaption => ResourceManager.GetString("Properties_PropertyTabCaption", null);
    public static string SSLPort_Caption => ResourceManager.GetString("SSLPort_Caption", null);
    public static string ServerType_ComboBoxTitle => ResourceManager.GetString("ServerType_ComboBoxTitle", null);
    /// <summary>
    /// ServerType_CustomServer_Text and ServerType_NoneServer_Text are distinct from None_Text in
    /// the mobile settings declaration, so the shared word None does not make them share an entry.
    /// </summary>
    public static string ServerType_CustomServer_Text => ResourceManager.GetString("ServerType_CustomServer_Text", null);
    public static string ServerType_NoneServer_Text => ResourceManager.GetString("ServerType_NoneServer_Text", null);
    public static string Server_SectionTitle => ResourceManager.GetString("Server_SectionTitle", null);
    public static string URL_Caption => ResourceManager.GetString("URL_Caption", null);
    public static string Web_PropertyTabCaption => ResourceManager.GetString("Web_PropertyTabCaption", null);
    public static string WindowsAuthentication_Caption => ResourceManager.GetString("WindowsAuthentication_Caption", null);
    public static string InitializeDockerComposeSupport_Text => ResourceManager.GetString("InitializeDockerComposeSupport_Text", null);
    public static string RunMarkersHighlightingGroup_Text => ResourceManager.GetString("RunMarkersHighlightingGroup_Text", null);
    /// <summary>
    /// The Run and Debug gutter mark texts are independent keys. Changing one leaves the other
    /// unchanged.
    /// </summary>
    public static string AzureFunctionsGutterMark_Run_Text => ResourceManager.GetString("AzureFunctionsGutterMark_Run_Text", null);
    public static string AzureFunctionsGutterMark_Debug_Text => ResourceManager.GetString("AzureFunctionsGutterMark_Debug_Text", null);
    public static string RunGutterMark_BulbMenuItem_CreateAndRun => ResourceManager.GetString("RunGutterMark_BulbMenuItem_CreateAndRun", null);
    public static string OutputName_TextBox_Caption => ResourceManager.GetString("OutputName_TextBox_Caption", null);
    /// <summary>
    /// The output type values are spread through the file, with ExecutablePackageExe_ComboBoxValue
    /// appearing further down next to OutputType_ComboBox_Caption. Position has no effect, because
    /// each property names its own key.
    /// </summary>
    public static string WindowsInstallerPackageMsi_ComboBoxValue => ResourceManager.GetString("WindowsInstallerPackageMsi_ComboBoxValue", null);
    public static string MergeModuleMsm_ComboBoxValue => ResourceManager.GetString("MergeModuleMsm_ComboBoxValue", null);
    public static string WiXLibraryWixlib_ComboBoxValue => ResourceManager.GetString("WiXLibraryWixlib_ComboBoxValue", null);
    public static string WixProjectExtensionsFolder_Text => ResourceManager.GetString("WixProjectExtensionsFolder_Text", null);
    /// <summary>
    /// On_ComboBoxValue and Off_ComboBoxValue carry no option name in their keys. There is one
    /// entry each for every reader, so editing the text changes it wherever it is read.
    /// </summary>
    public static string On_ComboBoxValue => ResourceManager.GetString("On_ComboBoxValue", null);
    public static string Off_ComboBoxValue => ResourceManager.GetString("Off_ComboBoxValue", null);
    public static string OptionExplicit_ComboBox_Caption => ResourceManager.GetString("OptionExplicit_ComboBox_Caption", null);
    public static string OptionStrict_ComboBox_Caption => ResourceManager.GetString("OptionStrict_ComboBox_Caption", null);
    public static string OptionInfer_ComboBox_Caption => ResourceManager.GetString("OptionInfer_ComboBox_Caption", null);
    /// <summary>
    /// Binary_ComboBoxValue and Text_ComboBoxValue follow the same independent lookup. Nothing here
    /// links them to OptionCompare_ComboBox_Caption.
    /// </summary>
    public static string Binary_ComboBoxValue => ResourceManager.GetString("Binary_ComboBoxValue", null);
    public static string Text_ComboBoxValue => ResourceManager.GetString("Text_ComboBoxValue", null);
    public static string OptionCompare_ComboBox_Caption => ResourceManager.GetString("OptionCompare_ComboBox_Caption", null);
    public static string ExecutablePackageExe_ComboBoxValue => ResourceManager.GetString("ExecutablePackageExe_ComboBoxValue", null);
    public static string OutputType_ComboBox_Caption => ResourceManager.GetString("OutputType_ComboBox_Caption", null);
    public static string WiXSettings_Text => ResourceManager.GetString("WiXSettings_Text", null);
    public static string AzureFunctionsFileTemplates_Text => ResourceManager.GetString("AzureFunctionsFileTemplates_Text", null);
    public static string AdditionalToolOptions_Caption => ResourceManager.GetString("AdditionalToolOptions_Caption", null);
    public static string Compiler_TextBox_Caption => ResourceManager.GetString("Compiler_TextBox_Caption", null);
    /// <summary>
    /// Linker_TextBox_Caption and Linker_SectionTitle in the mobile settings declaration differ by
    /// suffix. That difference is what lets both exist in the one class Strings.
    /// </summary>
    public static string Linker_TextBox_Caption => ResourceManager.GetString("Linker_TextBox_Caption", null);
    public static string Paths_SectionTitle => ResourceManager.GetString("Paths_SectionTitle", null);
    /// <summary>
    /// As with every member here, the text is fetched anew on each read of this property.
    /// </summary>
    public static string IncludePaths_TextBox_Caption => ResourceManager.GetString("IncludePaths_TextBox_Caption", null);
  }
}
