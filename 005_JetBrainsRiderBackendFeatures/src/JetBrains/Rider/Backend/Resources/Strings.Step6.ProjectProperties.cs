namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the configuration tabs of the mobile platforms' project properties read
  /// and that no other piece of the class holds.
  /// </summary>
  public static partial class Strings
  {
    public static string AliasPassword_TextBox_Caption => ResourceManager.GetString("AliasPassword_TextBox_Caption", null);
    public static string Alias_TextBox_Caption => ResourceManager.GetString("Alias_TextBox_Caption", null);
    public static string AndroidPackageFormat_ComboBox_Caption => ResourceManager.GetString("AndroidPackageFormat_ComboBox_Caption", null);
    public static string CodeGenerationAndRuntime_SectionName => ResourceManager.GetString("CodeGenerationAndRuntime_SectionName", null);
    public static string CodeShrinker_ComboBox_Caption => ResourceManager.GetString("CodeShrinker_ComboBox_Caption", null);
    public static string Codesets_TextBox_Caption => ResourceManager.GetString("Codesets_TextBox_Caption", null);
    public static string DefaultNativeTLS12_ComboBoxValue => ResourceManager.GetString("DefaultNativeTLS12_ComboBoxValue", null);
    public static string DexCompiler_ComboBox_Caption => ResourceManager.GetString("DexCompiler_ComboBox_Caption", null);
    public static string DoNotLink_ComboBoxValue => ResourceManager.GetString("DoNotLink_ComboBoxValue", null);
    public static string EnableMultiDex_CheckBox_Caption => ResourceManager.GetString("EnableMultiDex_CheckBox_Caption", null);
    public static string GenerateOnePackageApkPerSelectedABI_CheckBox_Caption => ResourceManager.GetString("GenerateOnePackageApkPerSelectedABI_CheckBox_Caption", null);
    public static string HttpClientImplementation_ComboBox_Caption => ResourceManager.GetString("HttpClientImplementation_ComboBox_Caption", null);
    public static string IgnoreAssemblies_TextBox_Caption => ResourceManager.GetString("IgnoreAssemblies_TextBox_Caption", null);
    public static string Internalisation_SectionName => ResourceManager.GetString("Internalisation_SectionName", null);
    public static string KeystorePassword_TextBox_Caption => ResourceManager.GetString("KeystorePassword_TextBox_Caption", null);
    public static string Keystore_TextBox_Caption => ResourceManager.GetString("Keystore_TextBox_Caption", null);
    public static string LinkBehavior_ComboBox_Caption => ResourceManager.GetString("LinkBehavior_ComboBox_Caption", null);
    public static string LinkEverything_ComboBoxValue => ResourceManager.GetString("LinkEverything_ComboBoxValue", null);
    public static string LinkSDKAssembliesOnly_ComboBoxValue => ResourceManager.GetString("LinkSDKAssembliesOnly_ComboBoxValue", null);
    public static string Linker_SectionTitle => ResourceManager.GetString("Linker_SectionTitle", null);
    public static string ManagedHttpClientHandler_ComboBoxValue => ResourceManager.GetString("ManagedHttpClientHandler_ComboBoxValue", null);
    public static string ManagedTLS10Legacy_ComboBoxValue => ResourceManager.GetString("ManagedTLS10Legacy_ComboBoxValue", null);
    public static string None_Text => ResourceManager.GetString("None_Text", null);
    public static string PackingAndDeployment_Caption => ResourceManager.GetString("PackingAndDeployment_Caption", null);
    public static string SSLTLSImplementation_ComboBox_Caption => ResourceManager.GetString("SSLTLSImplementation_ComboBox_Caption", null);
    public static string SignTheAPKFileUsingTheNextKeystoreInformation_CheckBox_Caption => ResourceManager.GetString("SignTheAPKFileUsingTheNextKeystoreInformation_CheckBox_Caption", null);
    public static string Signing_SectionName => ResourceManager.GetString("Signing_SectionName", null);
    public static string SupportedABIs_Caption => ResourceManager.GetString("SupportedABIs_Caption", null);
    public static string UncompressedResourceExtensions_TextBox_Caption => ResourceManager.GetString("UncompressedResourceExtensions_TextBox_Caption", null);
    public static string UseConcurrentGarbageCollector_CheckBox_Caption => ResourceManager.GetString("UseConcurrentGarbageCollector_CheckBox_Caption", null);
    public static string UseFastAssemblyDeployment_InvertedCheckBox_Caption => ResourceManager.GetString("UseFastAssemblyDeployment_InvertedCheckBox_Caption", null);
    public static string UseIncrementalAndroidPackingSystemAapt2_CheckBox_Caption => ResourceManager.GetString("UseIncrementalAndroidPackingSystemAapt2_CheckBox_Caption", null);
    public static string UseSharedMonoRuntime_CheckBox_Caption => ResourceManager.GetString("UseSharedMonoRuntime_CheckBox_Caption", null);
  }
}
