/*
 * Looks up the text of captions, section names, check boxes and combo-box choices for the mobile
 * project settings tabs, one key per property, at the moment each property is read. Every member
 * is a static get-only property whose body calls GetString on the class's ResourceManager with a
 * key string and a null second argument, and returns the result unchanged. No value is stored
 * here, so this declaration holds no state and needs no call order of its own. Callers simply read
 * Strings.SomeName whenever they need the text.
 */
namespace JetBrains.Rider.Backend.Resources
{
  /// <summary>
  /// The keys of Strings that the configuration tabs of the mobile platforms' project properties read
  /// and that no other piece of the class holds.
  /// </summary>
  public static partial class Strings
  {
    /// <summary>
    /// The key literal matches the property name character for character, but the compiler never
    /// compares the two. Renaming only the property keeps reading the old entry, and editing only
    /// the literal makes the property read a different entry with no build error.
    /// </summary>
    public static string AliasPassword_TextBox_Caption => ResourceManager.GetString("AliasPassword_TextBox_Caption", null);
    public static string Alias_TextBox_Caption => ResourceManager.GetString("Alias_TextBox_Caption", null);
    /// <summary>
    /// Being expression-bodied, the getter runs the lookup on every access. Reading
    /// AndroidPackageFormat_ComboBox_Caption twice makes two GetString calls, and nothing in this
    /// class keeps the first result.
    /// </summary>
    public static string AndroidPackageFormat_ComboBox_Caption => ResourceManager.GetString("AndroidPackageFormat_ComboBox_Caption", null);
    public static string CodeGenerationAndRuntime_SectionName => ResourceManager.GetString("CodeGenerationAndRuntime_SectionName", null);
    public static string CodeShrinker_ComboBox_Caption => ResourceManager.GetString("CodeShrinker_ComboBox_Caption", null);
    public static string Codesets_TextBox_Caption => ResourceManager.GetString("Codesets_TextBox_Caption", null);
    /// <summary>
    /// DefaultNativeTLS12_ComboBoxValue and ManagedTLS10Legacy_ComboBoxValue are separate keys
    /// looked up separately, so changing the resource text of one leaves the other's text as it
    /// was.
    /// </summary>
    public static string DefaultNativeTLS12_ComboBoxValue => ResourceManager.GetString("DefaultNativeTLS12_ComboBoxValue", null);
    public static string DexCompiler_ComboBox_Caption => ResourceManager.GetString("DexCompiler_ComboBox_Caption", null);
    /// <summary>
    /// DoNotLink_ComboBoxValue, LinkEverything_ComboBoxValue and
    /// LinkSDKAssembliesOnly_ComboBoxValue are three independent properties. Nothing in this class
    /// groups them, ties them to LinkBehavior_ComboBox_Caption or fixes their order.
    /// </summary>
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
    /// <summary>
    /// Linker_SectionTitle and Linker_TextBox_Caption in the project model declaration are members
    /// of the same static partial class Strings. They coexist only because their names differ, and
    /// declaring either name a second time in any declaration of Strings fails to compile.
    /// </summary>
    public static string Linker_SectionTitle => ResourceManager.GetString("Linker_SectionTitle", null);
    public static string ManagedHttpClientHandler_ComboBoxValue => ResourceManager.GetString("ManagedHttpClientHandler_ComboBoxValue", null);
    public static string ManagedTLS10Legacy_ComboBoxValue => ResourceManager.GetString("ManagedTLS10Legacy_ComboBoxValue", null);
    /// <summary>
    /// None_Text has no control-type suffix. ServerType_NoneServer_Text in the project model
    /// declaration is a different key, so the two texts are read and can be changed independently.
    /// </summary>
    public static string None_Text => ResourceManager.GetString("None_Text", null);
    public static string PackingAndDeployment_Caption => ResourceManager.GetString("PackingAndDeployment_Caption", null);
    public static string SSLTLSImplementation_ComboBox_Caption => ResourceManager.GetString("SSLTLSImplementation_ComboBox_Caption", null);
    public static string SignTheAPKFileUsingTheNextKeystoreInformation_CheckBox_Caption => ResourceManager.GetString("SignTheAPKFileUsingTheNextKeystoreInformation_CheckBox_Caption", null);
    public static string Signing_SectionName => ResourceManager.GetString("Signing_SectionName", null);
    public static string SupportedABIs_Caption => ResourceManager.GetString("SupportedABIs_Caption", null);
    public static string UncompressedResourceExtensions_TextBox_Caption => ResourceManager.GetString("UncompressedResourceExtensions_TextBox_Caption", null);
    public static string UseConcurrentGarbageCollector_CheckBox_Caption => ResourceManager.GetString("UseConcurrentGarbageCollector_CheckBox_Caption", null);
    /// <summary>
    /// The literal repeats the property name in full, including the word Inverted, so both must be
    /// edited together to keep reading the same entry.
    /// </summary>
    public static string UseFastAssemblyDeployment_InvertedCheckBox_Caption => ResourceManager.GetString("UseFastAssemblyDeployment_InvertedCheckBox_Caption", null);
    public static string UseIncrementalAndroidPackingSystemAapt2_CheckBox_Caption => ResourceManager.GetString("UseIncrementalAndroidPackingSystemAapt2_CheckBox_Caption", null);
    public static string UseSharedMonoRuntime_CheckBox_Caption => ResourceManager.GetString("UseSharedMonoRuntime_CheckBox_Caption", null);
    /// <summary>
    /// From here the same pattern continues. A property's position in the file has no effect on
    /// what it returns, because each one names its key explicitly.
    /// </summary>
    public static string AdHocAutomatic_ComboBoxValue => ResourceManager.GetString("AdHocAutomatic_ComboBoxValue", null);
    public static string AdditionalArguments_TextBox_Caption => ResourceManager.GetString("AdditionalArguments_TextBox_Caption", null);
    /// <summary>
    /// AdditionalMmpArguments_TextBox_Caption and AdditionalMtouchArguments_TextBox_Caption differ
    /// from AdditionalArguments_TextBox_Caption by one word. A literal edited to drop that word
    /// would still compile and would read the neighbour's entry.
    /// </summary>
    public static string AdditionalMmpArguments_TextBox_Caption => ResourceManager.GetString("AdditionalMmpArguments_TextBox_Caption", null);
    public static string AdditionalMtouchArguments_TextBox_Caption => ResourceManager.GetString("AdditionalMtouchArguments_TextBox_Caption", null);
    public static string AheadOfTimeCompileAssemblies_ComboBox_Caption => ResourceManager.GetString("AheadOfTimeCompileAssemblies_ComboBox_Caption", null);
    public static string All_ComboBoxValue => ResourceManager.GetString("All_ComboBoxValue", null);
    public static string AppStoreAutomatic_ComboBoxValue => ResourceManager.GetString("AppStoreAutomatic_ComboBoxValue", null);
    public static string Architecture_ComboBox_Caption => ResourceManager.GetString("Architecture_ComboBox_Caption", null);
    public static string Automatic_ComboBoxValue => ResourceManager.GetString("Automatic_ComboBoxValue", null);
    public static string BundleSigning_SectionName => ResourceManager.GetString("BundleSigning_SectionName", null);
    public static string Core_ComboBoxValue => ResourceManager.GetString("Core_ComboBoxValue", null);
    public static string DebugOverWiFi_CheckBox_Caption => ResourceManager.GetString("DebugOverWiFi_CheckBox_Caption", null);
    public static string Debug_SectionName => ResourceManager.GetString("Debug_SectionName", null);
    public static string DebuggerPort_TextBox_Caption => ResourceManager.GetString("DebuggerPort_TextBox_Caption", null);
    /// <summary>
    /// The Automatic keys end in _Text here, but AdHocAutomatic_ComboBoxValue,
    /// AppStoreAutomatic_ComboBoxValue and InHouseAutomatic_ComboBoxValue end in _ComboBoxValue.
    /// The suffix is part of each key, so moving a property between the groups means changing its
    /// literal as well.
    /// </summary>
    public static string DeveloperAutomatic_Text => ResourceManager.GetString("DeveloperAutomatic_Text", null);
    public static string DeveloperIDAutomatic_Text => ResourceManager.GetString("DeveloperIDAutomatic_Text", null);
    public static string DeviceSpecificBuild_Caption => ResourceManager.GetString("DeviceSpecificBuild_Caption", null);
    public static string DistributionAutomatic_Text => ResourceManager.GetString("DistributionAutomatic_Text", null);
    public static string DoNotStripNativeDebuggingSymbols_CheckBox_Caption => ResourceManager.GetString("DoNotStripNativeDebuggingSymbols_CheckBox_Caption", null);
    public static string EnableDebugging_CheckBox_Caption => ResourceManager.GetString("EnableDebugging_CheckBox_Caption", null);
    /// <summary>
    /// HttpClientManaged_ComboBoxValue and ManagedHttpClientHandler_ComboBoxValue are distinct
    /// keys, each with its own resource entry. Editing one text does not change the other.
    /// </summary>
    public static string HttpClientManaged_ComboBoxValue => ResourceManager.GetString("HttpClientManaged_ComboBoxValue", null);
    public static string InHouseAutomatic_ComboBoxValue => ResourceManager.GetString("InHouseAutomatic_ComboBoxValue", null);
    public static string IncrementalBuild_CheckBox_Caption => ResourceManager.GetString("IncrementalBuild_CheckBox_Caption", null);
    public static string LinkFrameworkSDKsOnly_ComboBoxValue => ResourceManager.GetString("LinkFrameworkSDKsOnly_ComboBoxValue", null);
    public static string MacDeveloperAutomatic_Text => ResourceManager.GetString("MacDeveloperAutomatic_Text", null);
    public static string MacDistributionAutomatic_Text => ResourceManager.GetString("MacDistributionAutomatic_Text", null);
    public static string OptimizePNGImages_CheckBox_Caption => ResourceManager.GetString("OptimizePNGImages_CheckBox_Caption", null);
    public static string Packaging_SectionName => ResourceManager.GetString("Packaging_SectionName", null);
    public static string ProvisionProfile_TitleText => ResourceManager.GetString("ProvisionProfile_TitleText", null);
    public static string SignTheApplicationBundle_CheckBox_Caption => ResourceManager.GetString("SignTheApplicationBundle_CheckBox_Caption", null);
    public static string SigningIdentity_TitleText => ResourceManager.GetString("SigningIdentity_TitleText", null);
    public static string Use32BitFloatOperations_CheckBox_Caption => ResourceManager.GetString("Use32BitFloatOperations_CheckBox_Caption", null);
    /// <summary>
    /// The leading underscore in _Missing_Text is a legal identifier start and appears in the key
    /// literal as well. Removing it from only one of the two breaks the match between them.
    /// </summary>
    public static string _Missing_Text => ResourceManager.GetString("_Missing_Text", null);
  }
}
