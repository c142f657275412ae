// Stand-in for the vendor platform's CodeCleanupProfileSelector: chooses the profile of a code cleanup (the IDE's
// dialog is a host's: a product overrides the interactive choice).
using System;
using JetBrains.Application.Settings;
using JetBrains.DocumentManagers;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;
using JetBrains.MelbeTra.Features.Altering.CodeCleanup2.ViewModels;

namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup.Dialogs
{
  public abstract class CodeCleanupProfileSelector
  {
    protected CodeCleanupProfileSelector(CodeCleanupSettingsComponent codeCleanupSettingsComponent, ISettingsStore settingsStore, DocumentManager documentManager)
    {
    }

    protected abstract CodeCleanupProfile SelectProfileInteractive(IContextBoundSettingsStore contextBoundSettingsStore, CleanupScopeViewModel codeCleanupScope,
      bool selectingSilentCleanupProfile, Action<CodeCleanupProfile> actionWithProfile = null);
  }
}
