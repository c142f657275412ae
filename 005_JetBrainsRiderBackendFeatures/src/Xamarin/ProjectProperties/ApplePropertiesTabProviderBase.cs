/*
 * Builds the Apple-specific page of a project's MSBuild property editor for Xamarin projects. The
 * abstract base first checks compatibility, then assembles sections in a fixed order: code
 * generation and runtime, bundle signing, debug, packaging and internationalisation. Subclasses
 * add items through three empty virtual hooks and supply a signing panel. The iOS provider serves
 * iOS, watchOS and tvOS projects, and the Mac provider serves Mac projects. Each item is tied to
 * an MSBuild property name and is given the same properties dictionary that was passed to
 * CreateSections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Lifetimes;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.Utils;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.ProjectModel.Xamarin;
using JetBrains.Rider.Backend.Features.Xamarin.Mac;
using JetBrains.Rider.Backend.Features.Xamarin.PostBuild;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Utils;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.ProjectProperties
{
  /// <summary>
  /// Shared section layout for Apple tabs; subclasses decide which projects they accept and what
  /// extra items and signing controls appear.
  /// </summary>
  public abstract class ApplePropertiesTabProviderBase : IMsBuildConfigurationTabProvider
  {
    /// <summary>
    /// Gate for CreateSections; returning false makes the provider contribute no sections at all.
    /// </summary>
    protected abstract bool IsCompatibleProject([NotNull] IProject project);
    /// <summary>
    /// Called once per CreateSections call; the returned panel fills the bundle signing section,
    /// which is added even if the panel puts nothing in it.
    /// </summary>
    [NotNull]
    protected abstract ApplePropertiesSigningPanel CreateSigningPanel([NotNull] IProject project, [NotNull] Dictionary<string, RdCalculateProperty> properties, [NotNull] IMsBuildPreserver preserver);

    /// <summary>
    /// Values are the strings stored in MtouchLink; only the display captions are localized.
    /// </summary>
    private static readonly List<RdEditPropertyItemComboBoxValue> ourLinkModes = new List<RdEditPropertyItemComboBoxValue>
    {
      MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("None",
        Strings.DoNotLink_ComboBoxValue),
      MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("SdkOnly",
        Strings.LinkFrameworkSDKsOnly_ComboBoxValue),
      MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("Full",
        Strings.LinkEverything_ComboBoxValue)
    };

    /// <summary>
    /// Values are handler type names written to MtouchHttpClientHandler; the first two captions are
    /// fixed text that skips localization.
    /// </summary>
    private static readonly List<RdEditPropertyItemComboBoxValue> ourHttpClients = new List<RdEditPropertyItemComboBoxValue>
    {
      MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("NSUrlSessionHandler",
        "NSUrlSession (iOS 7+)".NonLocalizable()),
      MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("CFNetworkHandler",
        "CFNetwork (iOS 6+)".NonLocalizable()),
      MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("HttpClientHandler",
        Strings.HttpClientManaged_ComboBoxValue),
    };

    /// <summary>
    /// Starts empty and is filled by the static constructor, so it is complete before any provider
    /// builds a section from it.
    /// </summary>
    private static readonly List<RdEditPropertyItemComboBoxValue> ourArchitectures = new List<RdEditPropertyItemComboBoxValue>();

    static ApplePropertiesTabProviderBase()
    {
      // Each architecture name serves as both the stored value and the unlocalized caption.
      foreach (var recipeName in MaciosUtils.Architectures)
        ourArchitectures.Add(MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue(recipeName, recipeName.NonLocalizable()));
    }

    /// <summary>
    /// Position of this tab among the configuration tab providers; both subclasses inherit the same
    /// value.
    /// </summary>
    public int Order => 5;
    
    public ICollection<RdEditPropertySection> CreateSections(Lifetime lifetime, IProject project,
      Dictionary<string, RdCalculateProperty> properties, IMsBuildPreserver preserver)
    {
      // Incompatible projects get an empty list, so this provider adds nothing to their property
      // page.
      if (!IsCompatibleProject(project)) return EmptyList<RdEditPropertySection>.Instance;

      var collection = new List<RdEditPropertySection>();

      // The link-mode and HTTP-client combos also receive their first entry (None and
      // NSUrlSessionHandler) as an extra argument, which the architecture combo does not get.
      var mainSection = EditPropertyItemBuilder.Section(Strings.CodeGenerationAndRuntime_SectionName)
        .AddComboBox(properties, "MtouchLink", Strings.LinkBehavior_ComboBox_Caption, ourLinkModes, ourLinkModes[0])
        .AddComboBox(properties, "MtouchArch", Strings.Architecture_ComboBox_Caption, ourArchitectures)
        .AddComboBox(properties, "MtouchHttpClientHandler", Strings.HttpClientImplementation_ComboBox_Caption, ourHttpClients, ourHttpClients[0])
        .AddCheckBox(properties, "MtouchEnableSGenConc",
          Strings.UseConcurrentGarbageCollector_CheckBox_Caption);

      // The hook runs after the four shared items, so any subclass items follow them in the same
      // section.
      CreateMainSection(lifetime, project, properties, mainSection, preserver);
      collection.Add(mainSection);

      var signingSection = EditPropertyItemBuilder.Section(Strings.BundleSigning_SectionName);
      // The signing section is added unconditionally, unlike the debug and packaging sections.
      CreateSigningPanel(project, properties, preserver).FillSection(properties, signingSection);
      collection.Add(signingSection);

      var debugSection = EditPropertyItemBuilder.Section(Strings.Debug_SectionName);
      CreateDebugSection(lifetime, project, properties, debugSection, preserver);
      // The base hooks add nothing, so a subclass that does not override CreateDebugSection, as
      // with the Mac provider, gets no Debug section.
      if (debugSection.Items.Any())
        collection.Add(debugSection);

      var packagingSection = EditPropertyItemBuilder.Section(Strings.Packaging_SectionName);
      CreatePackagingSection(lifetime, project, properties, packagingSection, preserver);
      // Same rule as Debug: the Mac provider leaves this hook alone, so Mac projects get no
      // Packaging section.
      if (packagingSection.Items.Any())
        collection.Add(packagingSection);

      // A single text box for MtouchI18n, always added as the last section.
      var internalizationSection = EditPropertyItemBuilder.Section(Strings.Internalisation_SectionName)
        .AddTextBox(properties, "MtouchI18n", Strings.Codesets_TextBox_Caption);
      collection.Add(internalizationSection);

      return collection;
    }

    /// <summary>
    /// Checks run iOS, Mac, WatchOS, tvOS and the first match wins; a project that is none of the
    /// four throws, while every project accepted by either subclass's IsCompatibleProject matches
    /// one of them.
    /// </summary>
    public string GetTabTitle(IProject project)
    {
      if (project.IsXamarinIOS()) return "iOS";
      if (project.IsXamarinMac()) return "Mac";
      if (project.IsXamarinWatchOS()) return "WatchOS";
      if (project.IsXamarinTVOS()) return "tvOS";
      throw new Exception("Unknown xamarin target framework");
    }

    /// <summary>
    /// No-op default; overrides append items to the section they are given.
    /// </summary>
    protected virtual void CreateMainSection(Lifetime lifetime, IProject project,
      Dictionary<string, RdCalculateProperty> properties, RdEditPropertySection section,
      IMsBuildPreserver preserver)
    {
    }

    protected virtual void CreateDebugSection(Lifetime lifetime, IProject project,
      Dictionary<string, RdCalculateProperty> properties, RdEditPropertySection section,
      IMsBuildPreserver preserver)
    {
    }

    protected virtual void CreatePackagingSection(Lifetime lifetime, IProject project,
      Dictionary<string, RdCalculateProperty> properties, RdEditPropertySection section,
      IMsBuildPreserver preserver)
    {
    }
  }

  /// <summary>
  /// Property page for iOS-family projects, adding float, symbol-strip, incremental-build, debugger
  /// and PNG options.
  /// </summary>
  [SolutionComponent]
  public class IOSPropertiesTabProvider : ApplePropertiesTabProviderBase
  {
    /// <summary>
    /// Signing panel that offers iOS automatic identities and automatic distribution provisioning
    /// profiles.
    /// </summary>
    private class IOSSigningPanel : ApplePropertiesSigningPanel
    {
      public IOSSigningPanel(IProject project, Dictionary<string, RdCalculateProperty> properties,
        IMsBuildPreserver preserver) : base(project, properties, preserver)
      {
      }

      /// <summary>
      /// Both prefix lists must have an element at index 0; the two automatic entries, built with
      /// null as their third argument, come before every discovered identity.
      /// </summary>
      protected override IReadOnlyList<SigningIdentity> GetSigningIdentities()
      {
        var predefinedPrefixesForDevelopment = SigningIdentity.GetPredefinedPrefixes(Project, SigningIdentityType.Development);
        var predefinedPrefixesForDistribution = SigningIdentity.GetPredefinedPrefixes(Project, SigningIdentityType.Distribution);
        var result = new List<SigningIdentity>
        {
          new SigningIdentity(predefinedPrefixesForDevelopment[0], Strings.DeveloperAutomatic_Text,
            null, SigningIdentityType.Development),
          new SigningIdentity(predefinedPrefixesForDistribution[0], Strings.DistributionAutomatic_Text,
            null, SigningIdentityType.Distribution),
        };
        result.AddRange(SigningIdentity.Discover(predefinedPrefixesForDevelopment,
          predefinedPrefixesForDistribution));
        return result;
      }

      protected override IReadOnlyList<RdEditPropertyItemComboBoxValue> FillAdditionalProvisionProfiles(
        SigningIdentityType signingIdentityType)
      {
        // Distribution identities get three automatic profiles (AppStore, AdHoc, InHouse) in place
        // of the base list; every other identity type falls through to the base.
        if (signingIdentityType == SigningIdentityType.Distribution)
          return new List<RdEditPropertyItemComboBoxValue>
          {
            MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue(
              "Automatic:AppStore", Strings.AppStoreAutomatic_ComboBoxValue),
            MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue(
              "Automatic:AdHoc", Strings.AdHocAutomatic_ComboBoxValue),
            MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue(
              "Automatic:InHouse", Strings.InHouseAutomatic_ComboBoxValue),
          };
        return base.FillAdditionalProvisionProfiles(signingIdentityType);
      }
    }

    /// <summary>
    /// One provider covers watchOS and tvOS projects as well as iOS.
    /// </summary>
    protected override bool IsCompatibleProject(IProject project) =>
      project.IsXamarinIOS() || project.IsXamarinWatchOS() || project.IsXamarinTVOS();

    protected override ApplePropertiesSigningPanel CreateSigningPanel(IProject project,
      Dictionary<string, RdCalculateProperty> properties, IMsBuildPreserver preserver)
    {
      return new IOSSigningPanel(project, properties, preserver);
    }

    protected override void CreateMainSection(Lifetime lifetime, IProject project,
      Dictionary<string, RdCalculateProperty> properties, RdEditPropertySection section,
      IMsBuildPreserver preserver)
    {
      section
        .AddCheckBox(properties, "MtouchFloat32", Strings.Use32BitFloatOperations_CheckBox_Caption)
        .AddCheckBox(properties, "MtouchNoSymbolStrip", Strings.DoNotStripNativeDebuggingSymbols_CheckBox_Caption)
        .AddCheckBox(properties, "MtouchFastDev", Strings.IncrementalBuild_CheckBox_Caption)
        .AddTextBox(properties, "MtouchExtraArgs", Strings.AdditionalMtouchArguments_TextBox_Caption, true);
    }

    protected override void CreateDebugSection(Lifetime lifetime, IProject project,
      Dictionary<string, RdCalculateProperty> properties, RdEditPropertySection section,
      IMsBuildPreserver preserver)
    {
      // Items given this binding are enabled only while MtouchDebug equals "True"; the WiFi
      // checkbox gets no binding and stays enabled.
      var binding = new RdEditPropertyEnableBinding(
        new RdEditPropertyBindingElementCondition("MtouchDebug", "True"));
      section
        .AddCheckBox(properties, "MtouchDebug", Strings.EnableDebugging_CheckBox_Caption)
        .AddTextBox(properties, "IOSDebuggerPort", Strings.DebuggerPort_TextBox_Caption,
          false, binding)
        .AddCheckBox(properties, "IOSDebugOverWiFi", Strings.DebugOverWiFi_CheckBox_Caption);

      // Device-specific build is offered to iOS projects only, not to watchOS or tvOS.
      if (project.IsXamarinIOS())
      {
        var deviceSpecificBuildProperty = properties.GetValueSafe("DeviceSpecificBuild");
        // The checked state is computed here: a missing property gives unchecked, and an evaluated
        // value of "TRUE" or "true" gives checked because the comparison ignores case.
        var deviceSpecificBuildSetting = EditPropertyItemBuilder.CheckBox(
          deviceSpecificBuildProperty != null && string.Equals(
            deviceSpecificBuildProperty.ActiveValue.EvaluatedValue, "true",
            StringComparison.OrdinalIgnoreCase), Strings.DeviceSpecificBuild_Caption,
          "DeviceSpecificBuild", binding, isAdvanced: true);
        // Added straight to Items because the checkbox is built by hand, with the debug binding
        // reused and the advanced flag set.
        section.Items.Add(deviceSpecificBuildSetting);
      }
    }

    protected override void CreatePackagingSection(Lifetime lifetime, IProject project,
      Dictionary<string, RdCalculateProperty> properties, RdEditPropertySection section,
      IMsBuildPreserver preserver)
    {
      section.AddCheckBox(properties, "OptimizePNGs", Strings.OptimizePNGImages_CheckBox_Caption);
    }
  }

  /// <summary>
  /// Property page for Mac projects, adding AOT and mmp options and a signing toggle; it has no
  /// debug or packaging items.
  /// </summary>
  [SolutionComponent]
  public class MacPropertiesTabProvider : ApplePropertiesTabProviderBase
  {
    private class MacSigningPanel : ApplePropertiesSigningPanel
    {
      public MacSigningPanel(IProject project, Dictionary<string, RdCalculateProperty> properties,
        IMsBuildPreserver preserver) : base(project, properties, preserver)
      {
      }

      protected override IReadOnlyList<SigningIdentity> GetSigningIdentities()
      {
        var predefinedPrefixesForDevelopment = SigningIdentity.GetPredefinedPrefixes(Project, SigningIdentityType.Development);
        var predefinedPrefixesForDistribution = SigningIdentity.GetPredefinedPrefixes(Project, SigningIdentityType.Distribution);
        // The development prefix list must have at least two elements, because index 1 supplies
        // the Developer ID automatic entry.
        var result = new List<SigningIdentity>
        {
          new SigningIdentity(predefinedPrefixesForDevelopment[0], Strings.MacDeveloperAutomatic_Text,
            null, SigningIdentityType.Development),
          new SigningIdentity(predefinedPrefixesForDistribution[0], Strings.MacDistributionAutomatic_Text,
            null, SigningIdentityType.Distribution),
          new SigningIdentity(predefinedPrefixesForDevelopment[1], Strings.DeveloperIDAutomatic_Text,
            null, SigningIdentityType.Development)
        };
        result.AddRange(SigningIdentity.Discover(predefinedPrefixesForDevelopment,
          predefinedPrefixesForDistribution));
        return result;
      }

      protected override RdEditPropertyBindingElementCondition GetEnableBinding()
      {
        // The returned condition ties the signing controls to EnableCodeSigning being "true",
        // replacing whatever condition the base panel uses.
        return new RdEditPropertyBindingElementCondition("EnableCodeSigning", "true");
      }

      public override void FillSection(Dictionary<string, RdCalculateProperty> properties,
        RdEditPropertySection section)
      {
        // Added before the base items so the EnableCodeSigning toggle heads the signing section.
        section.AddCheckBox(properties, "EnableCodeSigning", Strings.SignTheApplicationBundle_CheckBox_Caption);
        base.FillSection(properties, section);
      }
    }

    protected override bool IsCompatibleProject(IProject project) => project.IsXamarinMac();

    protected override ApplePropertiesSigningPanel CreateSigningPanel(IProject project,
      Dictionary<string, RdCalculateProperty> properties, IMsBuildPreserver preserver)
    {
      return new MacSigningPanel(project, properties, preserver);
    }

    protected override void CreateMainSection(Lifetime lifetime, IProject project,
      Dictionary<string, RdCalculateProperty> properties, RdEditPropertySection section,
      IMsBuildPreserver preserver)
    {
      // AOTMode also receives its first entry, None, as the extra combo argument, in the same way
      // as the shared link-mode combo.
      section
        .AddComboBox(properties, "AOTMode", Strings.AheadOfTimeCompileAssemblies_ComboBox_Caption, ourAOTModes, ourAOTModes[0])
        .AddTextBox(properties, "MonoBundlingExtraArgs", Strings.AdditionalMmpArguments_TextBox_Caption, true);
    }

    /// <summary>
    /// Static field initializers run before the class is first used, so this list is ready before
    /// CreateMainSection reads it, even though it is declared after that method.
    /// </summary>
    private static readonly List<RdEditPropertyItemComboBoxValue> ourAOTModes =
      new List<RdEditPropertyItemComboBoxValue>
      {
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("None", Strings.None_Text),
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("Core", Strings.Core_ComboBoxValue),
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("SDK", "SDK".NonLocalizable()),
        MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue("All", Strings.All_ComboBoxValue)
      };
  }
}
