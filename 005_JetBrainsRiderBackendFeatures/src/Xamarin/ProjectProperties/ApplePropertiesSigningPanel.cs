/*
 * Builds the code-signing part of an Apple project's property page: a signing identity control,
 * one provisioning profile control per offered identity, and an extra-arguments text box. The
 * constructor reads the identity list, the provisioning profiles and the project info through the
 * MSBuild preserver. From the current MSBuild property values it builds the controls and their
 * enable and visibility bindings. It also registers custom handlers that turn UI selections into
 * writes of CodesignKey and CodesignProvision. FillSection then places the controls that were
 * built into a section, so it relies on the constructor having run first.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application.I18n;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.Utils;
using JetBrains.ProjectModel;
using JetBrains.Rider.Backend.Features.Xamarin.Mac;
using JetBrains.Rider.Backend.Resources;
using JetBrains.Rider.Model;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Projects.MsBuild;
using JetBrains.RdBackend.Common.Features.ProjectModel.View.EditProperties.Utils;
using JetBrains.Util;
using JetBrains.Util.Special;

namespace JetBrains.Rider.Backend.Features.Xamarin.ProjectProperties
{
  /// <summary>
  /// Subclasses must supply the identity list and may add an enable condition and extra
  /// provisioning entries; the constructor calls these virtual members, so overrides run before any
  /// subclass constructor body and must not depend on fields that body sets.
  /// </summary>
  public abstract class ApplePropertiesSigningPanel
  {
    /// <summary>
    /// Control ids and sentinel combo ids; the two "None" ids mark the no-identity and
    /// automatic-profile entries so they can be told apart from real identity ids and profile
    /// names.
    /// </summary>
    private const string CodesignKeyId = "CodesignKeyPropertyId";
    private const string CodesignKeyNoneId = "CodesignKeyNoneId";
    private const string CodesignProvisionId = "CodesignProvisionPropertyId";
    private const string CodesignProvisionNoneId = "CodesignProvisionNoneId";

    /// <summary>
    /// Each static key names one preserver entry, requested together with a factory that produces
    /// the value for it.
    /// </summary>
    [NotNull] private static readonly Key<IReadOnlyList<SigningIdentity>> ourSigningIdentityKey =
      new Key<IReadOnlyList<SigningIdentity>>("SigningIdentityKey");

    [NotNull] private static readonly Key<IReadOnlyList<ProvisionProfile>> ourProvisionProfileKey =
      new Key<IReadOnlyList<ProvisionProfile>>("ProvisionProfileKey");

    [NotNull] private static readonly Key<AppleProjectInfo> ourMacProjectInfoKey =
      new Key<AppleProjectInfo>("MacProjectInfoKey");

    [NotNull]
    private static readonly string ourCodesignKeyTitle =
      Resources.Strings.SigningIdentity_TitleText;

    [NotNull]
    private static readonly string ourCodesignProvisionTitle =
      Resources.Strings.ProvisionProfile_TitleText;


    protected ApplePropertiesSigningPanel([NotNull] IProject project,
      [NotNull] Dictionary<string, RdCalculateProperty> properties,
      [NotNull] IMsBuildPreserver preserver)
    {
      Project = project;
      var signingIdentities = preserver.GetOrCreateDataNoLock(ourSigningIdentityKey, this,
        self => self.GetSigningIdentities());
      var provisionProfiles = preserver.GetOrCreateDataNoLock(ourProvisionProfileKey,
        ProvisionProfile.Discover);
      var appleProjectInfo = preserver.GetOrCreateDataNoLock(ourMacProjectInfoKey, project,
        gc => gc.GetComponent<AppleProjectInfoProvider>().GetAppleProjectInfo(gc));

      var enableBinding = GetEnableBinding();

      // Maps each identity combo entry to its identity type; the None entry maps to null, which
      // later makes its provisioning control a read-only "disabled" text.
      var enumeratedSigningIdentities = new Dictionary<RdEditPropertyItemComboBoxValue, SigningIdentityType?>
      {
        {MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue(CodesignKeyNoneId, Strings.None_Text), null}
      };
      foreach (var signingIdentity in signingIdentities)
      {
        var comboBoxValue = MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue(signingIdentity.Id,
          signingIdentity.Presentation);
        // The indexer is used instead of Add, so a key equal to an existing one replaces that
        // entry instead of throwing.
        enumeratedSigningIdentities[comboBoxValue] = signingIdentity.Type;
      }

      var codesignKeyProperty = properties.GetValueSafe("CodesignKey");
      // Keeps an unknown current value selectable, e.g. a CodesignKey that is not among the
      // offered identity ids gets its own entry with a "missing" label, typed as Development so
      // development profiles are matched for it.
      if (codesignKeyProperty != null &&
          enumeratedSigningIdentities.Keys.All(x => x.Id != codesignKeyProperty.ActiveValue.EvaluatedValue))
      {
        var missingComboBoxValue = MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue(
          codesignKeyProperty.ActiveValue.EvaluatedValue,
          Strings._Missing_Text.Format(codesignKeyProperty.ActiveValue.EvaluatedValue.NON_LOCALIZABLE()));
        enumeratedSigningIdentities[missingComboBoxValue] = SigningIdentityType.Development;
      }

      var enabledBinding = enableBinding == null
        ? null
        : new RdEditPropertyEnableBinding(enableBinding);
      // A read-only CodesignKey is shown as plain read-only text and no handler is registered, so
      // this panel never writes that property.
      if (codesignKeyProperty != null && codesignKeyProperty.ActiveValue.IsReadonly)
      {
        SigningIdentityControl = EditPropertyItemBuilder.Text(codesignKeyProperty.ActiveValue.EvaluatedValue,
          ourCodesignKeyTitle, enableBinding: enabledBinding, readOnly: true);
      }
      else
      {
        var values = enumeratedSigningIdentities.Keys.ToList();
        // When no single entry matches the current CodesignKey, the combo falls back to the first
        // key.
        var selectedValue = values.SingleItem(x => x.Id == codesignKeyProperty?.ActiveValue.EvaluatedValue) ??
                            values[0];

        SigningIdentityControl = EditPropertyItemBuilder.ComboBox(values,
          selectedValue,
          ourCodesignKeyTitle, CodesignKeyId, enableBinding: enabledBinding);

        // Choosing None writes a null CodesignKey and removes CodesignProvision; an empty
        // selection returns null.
        preserver.RegisterCustomHandler(CodesignKeyId, item =>
        {
          var selected = ((RdEditPropertyItemComboBox) item).Value.Maybe.ValueOrDefault;
          if (selected == null)
          {
            return null;
          }

          if (selected.Id == CodesignKeyNoneId)
          {
            return new CustomHandlerResult("CodesignKey", null) {PropertyToRemove = "CodesignProvision"};
          }

          return new CustomHandlerResult("CodesignKey", selected.Id);
        });
      }
      
      // Filled with one control per identity entry, or with one read-only text when
      // CodesignProvision is read-only.
      ProvisionProfileControls = new List<RdEditPropertyItem>();
      var codesignProvisionProperty = properties.GetValueSafe("CodesignProvision");
      if (codesignProvisionProperty?.ActiveValue.IsReadonly ?? false)
      {
        // In case "CodesignProvision" is not present in command line arguments (i.e. project has codesign key disabled)
        // it it still might be readonly and in that case it will have several options to choose from.
        // So we should show it as readonly.
        ProvisionProfileControls.Add(EditPropertyItemBuilder.Text(codesignProvisionProperty.ActiveValue.EvaluatedValue,
          ourCodesignProvisionTitle, readOnly: true));
      }
      else
      {
        // Provisioning controls are enabled only while the identity combo is not on None, AND-ed
        // with the subclass's enable condition when there is one.
        var identityNoneBinding =
          new RdEditPropertyBindingElementCondition(CodesignKeyId, CodesignKeyNoneId);

        var bindings = enableBinding == null
          ? new RdEditPropertyEnableBinding(new RdEditPropertyBindingNotCondition(identityNoneBinding))
          : new RdEditPropertyEnableBinding(
            new RdEditPropertyBindingAndCondition(new List<RdEditPropertyBindingCondition>
            {
              enableBinding,
              new RdEditPropertyBindingNotCondition(identityNoneBinding)
            }));
        // Platform and bundle identifier are the inputs that filter the discovered provisioning
        // profiles.
        var projectPlatform = project.GetApplePlatformType().GetValueOrDefault();
        var bundleId = appleProjectInfo.GetBundleIdentifier();

        foreach (var entry in enumeratedSigningIdentities)
        {
          // check if the identity control has the current signing identity
          var identityBinding = new RdEditPropertyVisibleBinding(
            new RdEditPropertyBindingElementCondition(CodesignKeyId, entry.Key.Id));

          // Combines the enable rule with visibility, so only the control for the identity
          // currently chosen is shown.
          var bindingForType = new RdEditPropertyCompoundBinding(new List<RdEditPropertyBinding>
          {
            bindings,
            identityBinding
          });

          var identityType = entry.Value;
          if (identityType == null)
          {
            // The None identity gets a disabled label that carries the current provisioning value
            // when one is set.
            var text = !codesignProvisionProperty?.ActiveValue.EvaluatedValue.IsNullOrWhitespace() ?? false
              ? $"{codesignProvisionProperty.ActiveValue.EvaluatedValue} (disabled)"
              : "Disabled";
            ProvisionProfileControls.Add(EditPropertyItemBuilder.Text(text, ourCodesignProvisionTitle,
              enableBinding: bindingForType,
              readOnly: true));
            continue;
          }

          var matches = provisionProfiles.Match(projectPlatform, identityType.Value, bundleId);

          // Without matches the control is read-only text: the current value marked missing, else
          // a no-match message for the bundle id, else a message that the bundle id was not found
          // (bundleId is null).
          if (matches.IsEmpty())
          {
            var codesignProvisionExpression = codesignProvisionProperty;
            var text = !codesignProvisionExpression?.ActiveValue.EvaluatedValue.IsNullOrWhitespace() ?? false
              ? $"{codesignProvisionExpression.ActiveValue.EvaluatedValue} (missing)"
              : bundleId != null
                ? $"There is no matching provision profiles for '{bundleId}'"
                : "Unable to parse application identifier from Info.plist";
            ProvisionProfileControls.Add(EditPropertyItemBuilder.Text(text, ourCodesignProvisionTitle,
              enableBinding: bindingForType, readOnly: true));
          }
          else
          {
            // The Automatic entry always comes first, then subclass extras, then matched profiles
            // whose id is the profile name.
            var provisionValues = new List<RdEditPropertyItemComboBoxValue>
            {
              MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue(CodesignProvisionNoneId,
                Strings.Automatic_ComboBoxValue)
            };

            provisionValues.AddRange(FillAdditionalProvisionProfiles(identityType.Value));

            foreach (var provisionProfile in matches)
            {
              var value = MsBuildModelHelper.CreateSimpleEditPropertyItemComboBoxValue(provisionProfile.Name,
                provisionProfile.Present());
              provisionValues.Add(value);
            }

            // Suffixing the identity id, as in "CodesignProvisionPropertyId#<identity id>", keeps
            // each control id unique and lets the handler recover which identity the control
            // belongs to.
            var codesignProvisionControlId = $"{CodesignProvisionId}#{entry.Key.Id}";

            // Falls back to Automatic when the current CodesignProvision does not match exactly
            // one entry.
            var selectedProvisionValue = provisionValues.SingleItem(x =>
                                           x.Id == codesignProvisionProperty?.ActiveValue.EvaluatedValue)
                                         ?? provisionValues[0];

            var control = EditPropertyItemBuilder.ComboBox(provisionValues,
              selectedProvisionValue,
              ourCodesignProvisionTitle, codesignProvisionControlId, enableBinding: bindingForType);

            ProvisionProfileControls.Add(control);

            // Every per-identity control registers a handler, but only the one whose id suffix
            // equals the identity value chosen (new or initial) returns a write; the others return
            // null so hidden controls do not overwrite it.
            preserver.RegisterCustomHandler(codesignProvisionControlId, item =>
            {
              var codesignIdentity = EditPropertyItemReader.GetNewOrInitialPropertyValue(SigningIdentityControl);
              
              if (item.Id.NotNull().Split('#')[1]!=codesignIdentity)
              {
                return null;
              }

              var selected = ((RdEditPropertyItemComboBox) item).Value.Maybe.ValueOrDefault;

              if (selected == null)
              {
                return null;
              }

              // Automatic writes a null CodesignProvision; any other entry writes its profile
              // name.
              if (selected.Id != CodesignProvisionNoneId)
              {
                return new CustomHandlerResult("CodesignProvision", selected.Id);
              }

              return new CustomHandlerResult("CodesignProvision", null);
            });
          }
        }
      }
    }

    /// <summary>
    /// By default there is no extra enable condition, so controls are enabled by their own rules
    /// alone.
    /// </summary>
    [CanBeNull]
    protected virtual RdEditPropertyBindingElementCondition GetEnableBinding() => null;

    [NotNull]
    protected abstract IReadOnlyList<SigningIdentity> GetSigningIdentities();

    /// <summary>
    /// Entries returned here are placed between Automatic and the matched profiles for each
    /// identity of this type.
    /// </summary>
    [NotNull]
    protected virtual IReadOnlyList<RdEditPropertyItemComboBoxValue> FillAdditionalProvisionProfiles(
      SigningIdentityType signingIdentityType)
    {
      return EmptyList<RdEditPropertyItemComboBoxValue>.ReadOnly;
    }

    /// <summary>
    /// Adds the identity control, then the provisioning controls, then the CodesignExtraArgs box;
    /// only the text box gets its enable binding here, because the other controls received theirs
    /// in the constructor.
    /// </summary>
    public virtual void FillSection([NotNull] Dictionary<string, RdCalculateProperty> properties,
      [NotNull] RdEditPropertySection section)
    {
      var enableBinding = GetEnableBinding();

      section
        .Add(SigningIdentityControl)
        .Add(ProvisionProfileControls)
        .AddTextBox(properties, "CodesignExtraArgs",
          Strings.AdditionalArguments_TextBox_Caption,
          enableBinding: enableBinding.IfNotNull(x => new RdEditPropertyEnableBinding(x)));
    }

    [NotNull] public IProject Project { get; }

    /// <summary>
    /// Set once in the constructor, either as a read-only text or as the identity combo read by the
    /// provisioning handlers.
    /// </summary>
    [NotNull]
    private RdEditPropertyItem SigningIdentityControl { get; }

    [NotNull]
    private List<RdEditPropertyItem> ProvisionProfileControls { get; }
  }
}
