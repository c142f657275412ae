/*
 * Routes the base class's interactive cleanup-profile choice to RiderCodeCleanupService. Instead
 * of asking for a profile itself, the override hands the settings store and callback to the
 * service's silent-profile selection and returns null.
 */
using System;
using JetBrains.Annotations;
using JetBrains.Application.Settings;
using JetBrains.DocumentManagers;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup.Dialogs;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup2.ViewModels;
using JetBrains.Rider.Backend.Features.Intentions.CodeCleanup.Nova;

namespace JetBrains.Rider.Backend.Features.Formatter
{
  [SolutionComponent]
  public class RiderCodeCleanupProfileSelector : CodeCleanupProfileSelector
  {
    [NotNull] private readonly RiderCodeCleanupService myCodeCleanupService;
    public RiderCodeCleanupProfileSelector([NotNull] RiderCodeCleanupService codeCleanupService, [NotNull] CodeCleanupSettingsComponent codeCleanupSettingsComponent, [NotNull] ISettingsStore settingsStore, [NotNull] DocumentManager documentManager) : base(codeCleanupSettingsComponent, settingsStore, documentManager)
    {
      myCodeCleanupService = codeCleanupService;
    }

    /// <summary>
    /// codeCleanupScope and selectingSilentCleanupProfile are not used here, and the return value
    /// is always null. Any profile chosen by the service can reach the caller only through
    /// actionWithProfile.
    /// </summary>
    protected override CodeCleanupProfile SelectProfileInteractive(IContextBoundSettingsStore contextBoundSettingsStore, CleanupScopeViewModel codeCleanupScope,
                                               bool selectingSilentCleanupProfile,
                                               Action<CodeCleanupProfile> actionWithProfile = null)
    {
      myCodeCleanupService.SelectSilentProfile(contextBoundSettingsStore, actionWithProfile);
      return null;
    }
  }
}
