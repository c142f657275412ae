/*
 * Builds the "Android" tab of the MSBuild project properties editor, but only for Xamarin.Android
 * projects. CreateSections reads the evaluated MSBuild properties and turns them into six sections
 * of check boxes, combo boxes and text boxes. Most controls come from
 * MsBuildEditPropertyItemBuilder calls bound to one property each. The supported ABIs are the
 * exception: they are spread over one check box per ABI, and a custom handler registered on the
 * preserver joins the checked ones back into a single property value when the tab is saved.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.I18n;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Backend.Resources;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Utils;
using JetBrains.Rider.Model;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.Utils;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.ProjectProperties
{
  /// <summary>
  /// Registered as a solution component so the properties editor can find it among the tab
  /// providers.
  /// </summary>
  [SolutionComponent]
  public class AndroidPropertiesTabProvider : IMsBuildConfigurationTabProvider
  {
    /// <summary>
    /// Ordering key for this tab relative to the other configuration tab providers.
    /// </summary>
    public int Order => 5;

    /// <summary>
    /// The ABIs offered as check boxes, in display order; entries of AndroidSupportedAbis that are
    /// not listed here get no check box.
    /// </summary>
    private static readonly List<string> ourAbis = new List<string>
    {
      "armeabi-v7a",
      "x86",
      "arm64-v8a",
      "x86_64"
    };

    /// <summary>
    /// Stands in for the ABI list when the project has no AndroidSupportedAbis property, both for
    /// the initial check state and for the no-change test on save.
    /// </summary>
    private static readonly string ourDefaultAbi = ourAbis[0];

    /// <summary>
    /// The combo box option lists below pair an MSBuild value with a display caption; the
    /// constructor calls pass one entry of each list as the default.
    /// </summary>
    private static readonly List<RdEditPropertyItemComboBoxValue> ourLinkModes =
      new List<RdEditPropertyItemComboBoxValue>
      {
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("None",
          Strings.DoNotLink_ComboBoxValue),
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("SdkOnly",
          Strings.LinkSDKAssembliesOnly_ComboBoxValue),
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("Full",
          Strings.LinkEverything_ComboBoxValue)
      };

    private static readonly List<RdEditPropertyItemComboBoxValue> ourHttpClients =
      new List<RdEditPropertyItemComboBoxValue>
      {
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("System.Net.Http.HttpClientHandler",
          Strings.ManagedHttpClientHandler_ComboBoxValue),
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("Xamarin.Android.Net.AndroidClientHandler",
          "AndroidClientHandler".NON_LOCALIZABLE())
      };

    private static readonly List<RdEditPropertyItemComboBoxValue> ourTlsImplementation =
      new List<RdEditPropertyItemComboBoxValue>
      {
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("btls", Strings.DefaultNativeTLS12_ComboBoxValue),
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("legacy",
          Strings.ManagedTLS10Legacy_ComboBoxValue)
      };

    private static readonly List<RdEditPropertyItemComboBoxValue> ourDexCompilers =
      new List<RdEditPropertyItemComboBoxValue>
      {
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("dx", "dx".NON_LOCALIZABLE()),
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("d8", "d8".NON_LOCALIZABLE())
      };

    private static readonly List<RdEditPropertyItemComboBoxValue> ourCodeShrinkers =
      new List<RdEditPropertyItemComboBoxValue>
      {
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("", Strings.None_Text),
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("proguard", "proguard".NON_LOCALIZABLE()),
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("r8", "r8".NON_LOCALIZABLE())
      };

    /// <summary>
    /// Shared by every ABI check box and the custom handler, so the preserver can route all of them
    /// to that handler as one group.
    /// </summary>
    private const string AbiID = "AndroidSupportedAbisID";

    public string GetTabTitle(IProject project)
    {
      return "Android";
    }

    /// <summary>
    /// Returns the sections in a fixed order: ABIs, packaging, linker, signing, code generation,
    /// internationalisation.
    /// </summary>
    public ICollection<RdEditPropertySection> CreateSections(Lifetime lifetime, IProject project,
      Dictionary<string, RdCalculateProperty> properties, IMsBuildPreserver preserver)
    {
      // Non-Android projects get no sections from this provider.
      if (!project.IsXamarinAndroid())
        return EmptyList<RdEditPropertySection>.Instance;

      // Null when the property is absent; later code treats null as "use the default ABI" and as
      // editable.
      var abiProperty = properties.GetValueSafe("AndroidSupportedAbis");
      // Splits the evaluated value on semicolons and drops empty entries, so "x86;;arm64-v8a;"
      // yields x86 and arm64-v8a.
      var evaluatedAbis = abiProperty != null
        ? abiProperty.ActiveValue.EvaluatedValue.Split(new[] { ';' }, System.StringSplitOptions.RemoveEmptyEntries)
        : new[] { ourDefaultAbi };
      var abiSection = EditPropertyItemBuilder.Section(Strings.SupportedABIs_Caption);
      foreach (var abi in ourAbis)
      {
        var isChecked = evaluatedAbis.Contains(abi);
        RdEditPropertyItem item;
        // Read-only check boxes are used only when the property exists and its active value is
        // read-only.
        if (abiProperty == null || !abiProperty.ActiveValue.IsReadonly)
        {
          item = EditPropertyItemBuilder.CheckBox(isChecked, abi.NON_LOCALIZABLE(), AbiID);
        }
        else
        {
          item = EditPropertyItemBuilder.ReadOnlyCheckBox(isChecked, abi.NON_LOCALIZABLE(), AbiID);
        }

        abiSection.Items.Add(item);
      }

      // Runs at save time and turns the ABI check boxes back into one AndroidSupportedAbis value;
      // returning null means nothing is written.
      preserver.RegisterCustomHandlerList(AbiID, items =>
      {
        // A read-only property is never rewritten from this tab.
        if (abiProperty?.ActiveValue.IsReadonly ?? false)
          return null;

        // A check box counts as checked when its new or initial value is "true" in any letter
        // case, and its title is the ABI name, joined with ";" in the order the items arrive.
        var value = items.Where(x =>
            string.Equals(EditPropertyItemReader.GetNewOrInitialPropertyValue(x), "true",
              System.StringComparison.OrdinalIgnoreCase))
          .Select(x => x.Title)
          .AggregateString(";");
        // If the joined string equals the current evaluated value the property is left untouched,
        // so an unchanged tab causes no project edit.
        if (abiProperty != null && value == abiProperty.ActiveValue.EvaluatedValue)
        {
          return null;
        }

        // With no property and only the default ABI checked, the result would just spell out the
        // default, so nothing is written. Checking armeabi-v7a and x86 instead gives
        // "armeabi-v7a;x86", which differs and is written.
        if (abiProperty == null && value == ourDefaultAbi)
        {
          return null;
        }

        return new CustomHandlerResult("AndroidSupportedAbis", value);
      });

      // Both formats use their raw value as the caption.
      var apkFormat = "apk".NON_LOCALIZABLE();
      var aabFormat = "aab".NON_LOCALIZABLE();
      var useAabFormatItem = MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("aab", aabFormat);
      var useApkFormatItem = MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("apk", apkFormat);
      // Enables dependent controls only while AndroidPackageFormat has the apk entry selected; it
      // is reused for the per-ABI packages and aapt2 check boxes.
      var apkEnableBinding = EditPropertyItemBuilder.EnableBinding("AndroidPackageFormat", useApkFormatItem.Id);
      // The nested builder calls read inside out: the innermost call, the AndroidPackageFormat
      // combo box on a new section, runs first, and each outer call receives the section the inner
      // one returns. The inverted check box for EmbedAssembliesIntoApk takes the preserver and is
      // enabled only when AndroidUseSharedRuntime is "true". The combo box defaults are aab for
      // the package format and dx for the dex tool.
      var deploymentSection = MsBuildEditPropertyItemBuilder.AddTextBox(
        MsBuildEditPropertyItemBuilder.AddComboBox(
          MsBuildEditPropertyItemBuilder.AddCheckBox(
            MsBuildEditPropertyItemBuilder.AddCheckBox(
              MsBuildEditPropertyItemBuilder.AddCheckBox(
                MsBuildEditPropertyItemBuilder.AddInvertedCheckBox(
                  MsBuildEditPropertyItemBuilder.AddCheckBox(
                    MsBuildEditPropertyItemBuilder.AddComboBox(EditPropertyItemBuilder.Section(Strings
                      .PackingAndDeployment_Caption), properties, "AndroidPackageFormat",
                      Strings.AndroidPackageFormat_ComboBox_Caption,
                      new List<RdEditPropertyItemComboBoxValue>
                      {
                        useAabFormatItem,
                        useApkFormatItem
                      }, useAabFormatItem), properties, "AndroidUseSharedRuntime",
                      Strings.UseSharedMonoRuntime_CheckBox_Caption), properties, "EmbedAssembliesIntoApk",
                  Strings.UseFastAssemblyDeployment_InvertedCheckBox_Caption, preserver,
                  EditPropertyItemBuilder.EnableBinding("AndroidUseSharedRuntime", "true")),
                properties, "AndroidCreatePackagePerAbi",
                Strings.GenerateOnePackageApkPerSelectedABI_CheckBox_Caption, apkEnableBinding),
              properties, "AndroidUseAapt2", Strings.UseIncrementalAndroidPackingSystemAapt2_CheckBox_Caption,
              apkEnableBinding), properties, "AndroidEnableMultiDex", Strings.EnableMultiDex_CheckBox_Caption),
          properties, "AndroidDexTool", Strings.DexCompiler_ComboBox_Caption, ourDexCompilers, ourDexCompilers[0]),
        properties, "AndroidStoreUncompressedFileExtensions",
        Strings.UncompressedResourceExtensions_TextBox_Caption,
        false);
      // Enables each signing text box only when the AndroidKeyStore check box property is "true".
      var enableCodeObfuscationBinding = new RdEditPropertyEnableBinding(
        new RdEditPropertyBindingElementCondition("AndroidKeyStore", "true"));
      // Link mode defaults to the SdkOnly entry and the code shrinker to its first, None, entry.
      var linkerSection = MsBuildEditPropertyItemBuilder.AddTextBox(
        MsBuildEditPropertyItemBuilder.AddComboBox(MsBuildEditPropertyItemBuilder.AddComboBox(
          EditPropertyItemBuilder.Section(Strings.Linker_SectionTitle), properties, "AndroidLinkMode",
          Strings.LinkBehavior_ComboBox_Caption, ourLinkModes, ourLinkModes[1]), properties, "AndroidLinkTool",
          Strings.CodeShrinker_ComboBox_Caption, ourCodeShrinkers, ourCodeShrinkers[0]), properties,
        "AndroidLinkSkip", Strings.IgnoreAssemblies_TextBox_Caption, false);
      // Starts with the AndroidKeyStore check box, then the keystore path, store password, key
      // alias and key password text boxes, all gated by the binding above.
      var signingSection = MsBuildEditPropertyItemBuilder.AddTextBox(MsBuildEditPropertyItemBuilder.AddTextBox(
        MsBuildEditPropertyItemBuilder.AddTextBox(
          MsBuildEditPropertyItemBuilder.AddTextBox(
            MsBuildEditPropertyItemBuilder.AddCheckBox(
              EditPropertyItemBuilder.Section(Strings.Signing_SectionName), properties, "AndroidKeyStore",
              Strings.SignTheAPKFileUsingTheNextKeystoreInformation_CheckBox_Caption),
            properties, "AndroidSigningKeyStore", Strings.Keystore_TextBox_Caption, false,
            enableCodeObfuscationBinding), properties, "AndroidSigningStorePass",
          Strings.KeystorePassword_TextBox_Caption, false, enableCodeObfuscationBinding), properties,
        "AndroidSigningKeyAlias", Strings.Alias_TextBox_Caption, false, enableCodeObfuscationBinding), properties,
        "AndroidSigningKeyPass", Strings.AliasPassword_TextBox_Caption, false, enableCodeObfuscationBinding);
      // The HTTP handler defaults to the managed HttpClientHandler entry and TLS to the btls
      // entry, followed by the concurrent garbage collector check box.
      var codeGenerationAndRuntimeSection = MsBuildEditPropertyItemBuilder.AddCheckBox(
        MsBuildEditPropertyItemBuilder.AddComboBox(MsBuildEditPropertyItemBuilder.AddComboBox(
          EditPropertyItemBuilder.Section(Strings.CodeGenerationAndRuntime_SectionName), properties,
          "AndroidHttpClientHandlerType", Strings.HttpClientImplementation_ComboBox_Caption, ourHttpClients,
          ourHttpClients[0]), properties, "AndroidTlsProvider",
        Strings.SSLTLSImplementation_ComboBox_Caption, ourTlsImplementation, ourTlsImplementation[0]),
        properties, "AndroidEnableSGenConcurrent", Strings.UseConcurrentGarbageCollector_CheckBox_Caption);
      // A single text box bound to the MandroidI18n property.
      var internalisationSection = MsBuildEditPropertyItemBuilder.AddTextBox(
        EditPropertyItemBuilder.Section(Strings.Internalisation_SectionName), properties,
        "MandroidI18n", Strings.Codesets_TextBox_Caption, false);
      // The array order is the order in which the sections are returned to the editor.
      return new[]
      {
        abiSection,
        deploymentSection,
        linkerSection,
        signingSection,
        codeGenerationAndRuntimeSection,
        internalisationSection
      };
    }
  }
}
