/*
 * Connects the backend code cleanup options page view model to the protocol model used on the
 * other side of the protocol. Convert builds one protocol profile per backend profile, keyed by
 * its Uid. It then subscribes to the protocol's add, clone and remove signals. Each handler drives
 * the backend tool view model through its commands and mirrors the result into the protocol
 * Profiles map. ConvertProfile copies a single profile and, when given a lifetime with editing
 * allowed, wires protocol-side edits back onto the backend view model; all subscriptions made by
 * Convert end with its lifetime.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.UI.Components;
using JetBrains.Application.UI.Options;
using JetBrains.Application.UI.Options.OptionsDialog.SandBox;
using JetBrains.Application.UI.Options.OptionsDialog.SandBox.OptionPages;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.CodeCleanup;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup2.ViewModels;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup2.ViewModels.Options;
using JetBrains.Rider.Backend.Features.Intentions.CodeCleanup;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Settings.OptionsPage.CodeCleanup
{
  [ShellComponent]
  public class CodeCleanupOptionPageConverter : IOptionPageConverter
  {
    [NotNull]
    private readonly CleanupProfileNameService myCleanupProfileNameService;

    public CodeCleanupOptionPageConverter([NotNull] CleanupProfileNameService cleanupProfileNameService)
    {
      myCleanupProfileNameService = cleanupProfileNameService;
    }

    public int Priority { get; } = 0;

    public bool IsApplicable(IOptionsPage page)
    {
      // Convert casts the page without a check, so it must only be called for pages that pass this
      // test.
      return page is CodeCleanupOptionsPageViewModel;
    }

    public Model.OptionsPageContentBase Convert(Lifetime lifetime, IOptionsPage page)
    {
      var backendCodeCleanupPage = (CodeCleanupOptionsPageViewModel) page;
      // Profiles are converted with the page lifetime, so their edit handlers stay attached only
      // while the page content lives.
      var profiles = ConvertProfiles(lifetime, backendCodeCleanupPage.ToolViewModel.Profiles);
      var codeCleanupOptionsPageContent = new Model.CodeCleanupOptionsPageContent();
      foreach (var profile in profiles)
        codeCleanupOptionsPageContent.Profiles.Add(profile.Uid, profile);
      // Name validation requested through the protocol is answered by the profile name service.
      codeCleanupOptionsPageContent.CanUseName.Set(CanUseNameHandler);
      codeCleanupOptionsPageContent.AddProfile.Advise(lifetime, profileName =>
        OnProfileAdd(lifetime, profileName, codeCleanupOptionsPageContent, backendCodeCleanupPage));
      codeCleanupOptionsPageContent.CloneProfile.Advise(lifetime, request =>
        OnProfileClone(lifetime, request.SourceId, request.NewName, codeCleanupOptionsPageContent, backendCodeCleanupPage));
      codeCleanupOptionsPageContent.RemoveProfile.Advise(lifetime, profileUid =>
        OnProfileRemove(profileUid, codeCleanupOptionsPageContent, backendCodeCleanupPage));
      return codeCleanupOptionsPageContent;
    }

    private bool CanUseNameHandler(string profileName)
    {
      return myCleanupProfileNameService.IsValidName(profileName);
    }

    /// <summary>
    /// The new profile is created empty and then renamed through the same rename-mode commands the
    /// UI uses. AddEmptyProfileCommand must leave the new profile selected, since it is read back
    /// from SelectedCleanupProfile; the assert only guards against null.
    /// </summary>
    private static void OnProfileAdd(Lifetime lifetime, string profileName,
      Model.CodeCleanupOptionsPageContent protocolContent, CodeCleanupOptionsPageViewModel backendViewModel)
    {
      backendViewModel.ToolViewModel.AddEmptyProfileCommand.Execute(null);
      var newBackendProfile = backendViewModel.ToolViewModel.SelectedCleanupProfile.Value;
      Assertion.AssertNotNull(newBackendProfile, "newBackendProfile");
      newBackendProfile.SwitchToRenamingModeCommand.Execute(null);
      newBackendProfile.NewName.Value = profileName;
      newBackendProfile.SaveAndSwitchFromRenamingModeCommand.Execute(null);
      var newProtocolProfile = ConvertProfile(lifetime, newBackendProfile);
      protocolContent.Profiles.Add(newProtocolProfile.Uid, newProtocolProfile);
      // Selecting the new entry on the protocol side keeps the selection in step with the backend.
      protocolContent.SelectedProfile.Value = newProtocolProfile.Uid;
    }

    /// <summary>
    /// DuplicateSelectedProfileCommand acts on the selected profile, so the source is selected
    /// first and the copy is read back from the selection afterwards. Both the protocol map and the
    /// backend collection must contain the source Uid.
    /// </summary>
    private static void OnProfileClone(Lifetime lifetime, string sourceProfileUid, string newName,
      Model.CodeCleanupOptionsPageContent protocolContent, CodeCleanupOptionsPageViewModel backendViewModel)
    {
      Assertion.Assert(protocolContent.Profiles.TryGetValue(sourceProfileUid) != null,
        "Received request to remove not existing profile");
      var backendSourceProfile = backendViewModel.ToolViewModel.Profiles.SingleOrDefault(model => model.Uid.ToString() == sourceProfileUid);
      Assertion.Assert(backendSourceProfile != null, "Received request to remove not existing profile");
      backendViewModel.ToolViewModel.SelectedCleanupProfile.Value = backendSourceProfile;

      backendViewModel.ToolViewModel.DuplicateSelectedProfileCommand.Execute(null);
      var newBackendProfile = backendViewModel.ToolViewModel.SelectedCleanupProfile.Value;
      Assertion.AssertNotNull(newBackendProfile, "newBackendProfile");
      newBackendProfile.SwitchToRenamingModeCommand.Execute(null);
      newBackendProfile.NewName.Value = newName;
      newBackendProfile.SaveAndSwitchFromRenamingModeCommand.Execute(null);
      // Unlike the add path, the copy is also taken out of edit mode after renaming.
      newBackendProfile.SwitchFromEditModeCommand.Execute(null);
      var newProtocolProfile = ConvertProfile(lifetime, newBackendProfile);
      protocolContent.Profiles.Add(newProtocolProfile.Uid, newProtocolProfile);
      protocolContent.SelectedProfile.Value = newProtocolProfile.Uid;
    }

    /// <summary>
    /// The profile is looked up by its Uid string on both sides, and both lookups must succeed. The
    /// backend removes it through select-then-remove, and only then is the protocol entry dropped.
    /// </summary>
    private static void OnProfileRemove(string profileUid,
      Model.CodeCleanupOptionsPageContent codeCleanupOptionsPageContent, CodeCleanupOptionsPageViewModel backendViewModel)
    {
      var protocolProfile = codeCleanupOptionsPageContent.Profiles.TryGetValue(profileUid);
      Assertion.Assert(protocolProfile != null, "Received request to remove not existing profile");

      var backendProfile = backendViewModel.ToolViewModel.Profiles.SingleOrDefault(model => model.Uid.ToString() == profileUid);
      Assertion.Assert(backendProfile != null, "Received request to remove not existing profile");

      backendViewModel.ToolViewModel.SelectedCleanupProfile.Value = backendProfile;
      backendViewModel.ToolViewModel.RemoveSelectedProfileCommand.Execute(null);
      codeCleanupOptionsPageContent.Profiles.Remove(protocolProfile.Uid);
    }

    /// <summary>
    /// The result keeps the order of the backend collection.
    /// </summary>
    private static Model.CleanupProfileModel[] ConvertProfiles(Lifetime lifetime, ObservableCollection<CleanupProfileViewModel> profiles)
    {
      var protocolProfiles = new LocalList<Model.CleanupProfileModel>();
      foreach (var viewModel in profiles)
      {
        var converted = ConvertProfile(lifetime, viewModel);
        protocolProfiles.Add(converted);
      }

      return protocolProfiles.ToArray();
    }

    /// <summary>
    /// With prohibitEditing set, the lifetime may be null and the result is read-only with no
    /// handlers attached. Otherwise edits made on the protocol model are written back to this view
    /// model for as long as the lifetime lasts.
    /// </summary>
    [NotNull]
    public static Model.CleanupProfileModel ConvertProfile(Lifetime? maybeLifetime, [NotNull] CleanupProfileViewModel backendCleanupProfileViewModel,
      bool prohibitEditing = false)
    {
      // A lifetime is required unless editing is prohibited: for example, (null, vm, false) fails
      // here, while (null, vm, true) passes.
      Assertion.Assert(maybeLifetime.HasValue | prohibitEditing, "Specify lifetime for editing");
      // Tasks in the JavaScript and TypeScript categories are dropped. SelectNotNull also discards
      // any task the protocol utility converts to null.
      var tasks = backendCleanupProfileViewModel.Tasks
        .SelectNotNull(
          task =>
          {
            var taskLanguage = task.Language;
            if (Equals(taskLanguage, CodeCleanupOptionDescriptor.JavaScriptCategory)
                || Equals(taskLanguage, CodeCleanupOptionDescriptor.TypeScriptCategory))
            {
              return null;
            }
            return CodeCleanupProtocolUtil.ConvertCleanupTaskToRdModel(maybeLifetime, task);
          })
        .ToArray();

      // The two counterpart option texts are stored as profile settings. When either is absent,
      // DEFAULT_PROFILE_MARKER is sent in its place.
      var profile = backendCleanupProfileViewModel.ToData().NotNull("backendCleanupProfileViewModel.ToData()");
      var ideaCodeCleanupOptionsXamlCode = profile.GetSetting(RiderCodeCleanupModule.IdeaCodeCleanupOptionsDescriptor) ?? RiderCodeCleanupModule.DEFAULT_PROFILE_MARKER;
      var riderCodeCleanupOptionsXamlCode = profile.GetSetting(RiderCodeCleanupModule.RiderCodeCleanupOptionsDescriptor) ?? RiderCodeCleanupModule.DEFAULT_PROFILE_MARKER;

      // The protocol profile is read-only when the backend profile is read-only or when editing is
      // prohibited.
      var protocolModel = new Model.CleanupProfileModel(backendCleanupProfileViewModel.Uid.ToString(),
        backendCleanupProfileViewModel.IsRecentlyUsed, backendCleanupProfileViewModel.IsReadOnly.Value | prohibitEditing,
        tasks, ideaCodeCleanupOptionsXamlCode, riderCodeCleanupOptionsXamlCode);

      protocolModel.ProfileName.Value = backendCleanupProfileViewModel.Name.Value;
      protocolModel.IsDefaultFroSilentCleanup.Value = backendCleanupProfileViewModel.IsDefaultForSilentCleanupProperty.Value;

      if (prohibitEditing)
        return protocolModel;

      if (maybeLifetime is Lifetime lifetime)
      {
        // Each setter writes the text both to the profile data and to AdditionalData, marks the
        // view model as Changed, and reports success. The setters are installed even for read-only
        // profiles, but the assert rejects calls on them.
        protocolModel.SetNewIdeaCounterpartProfile.Set(text =>
        {
          Assertion.Assert(!backendCleanupProfileViewModel.IsReadOnly.Value, "!backendCleanupProfileViewModel.IsReadOnly");
          profile.SetSetting(RiderCodeCleanupModule.IdeaCodeCleanupOptionsDescriptor, text);
          backendCleanupProfileViewModel.AdditionalData[RiderCodeCleanupModule.IdeaCodeCleanupOptionsDescriptor] = text;
          backendCleanupProfileViewModel.StateProperty.Value = CleanupProfileViewModel.ModificationState.Changed;
          return true;
        });

        protocolModel.SetNewRiderCounterpartProfile.Set(text =>
        {
          Assertion.Assert(!backendCleanupProfileViewModel.IsReadOnly.Value, "!backendCleanupProfileViewModel.IsReadOnly");
          profile.SetSetting(RiderCodeCleanupModule.RiderCodeCleanupOptionsDescriptor, text);
          backendCleanupProfileViewModel.AdditionalData[RiderCodeCleanupModule.RiderCodeCleanupOptionsDescriptor] = text;
          backendCleanupProfileViewModel.StateProperty.Value = CleanupProfileViewModel.ModificationState.Changed;
          return true;
        });

        // Renames from the protocol are applied only to editable profiles, again through the
        // rename-mode commands.
        if (!protocolModel.IsReadOnly)
        {
          protocolModel.ProfileName.Advise(lifetime,
            newName =>
            {
              backendCleanupProfileViewModel.SwitchToRenamingModeCommand.Execute(null);
              backendCleanupProfileViewModel.NewName.Value = newName;
              backendCleanupProfileViewModel.SaveAndSwitchFromRenamingModeCommand.Execute(null);
            });
        }

        // The silent-cleanup default flag is mirrored back whether or not the profile is
        // read-only.
        protocolModel.IsDefaultFroSilentCleanup.Advise(lifetime, state =>
        {
          backendCleanupProfileViewModel.IsDefaultForSilentCleanupProperty.Value = state;
        });
      }

      return protocolModel;
    }
  }
}
