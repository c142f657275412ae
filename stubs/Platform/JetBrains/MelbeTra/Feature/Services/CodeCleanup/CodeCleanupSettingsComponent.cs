// Stand-in for the vendor platform's CodeCleanupSettingsComponent: the profiles of the code cleanup (the built-in
// one of each kind, and those made while the shell runs), and the settings' ids of the profile used last and of
// the silent cleanup's profile.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application;
using JetBrains.Application.Settings;

namespace JetBrains.MelbeTra.Feature.Services.CodeCleanup
{
  [ShellComponent]
  public class CodeCleanupSettingsComponent
  {
    private readonly List<CodeCleanupProfile> myProfiles = Enum.GetValues<CodeCleanupService.DefaultProfileType>()
      .Select(type => new CodeCleanupProfile(type.ToString(), type.ToString(), type)).ToList();

    public CodeCleanupProfile GetDefaultProfile(CodeCleanupService.DefaultProfileType type) => myProfiles.First(profile => profile.DefaultProfileType == type);
    public CodeCleanupProfile CreateEmptyProfile(string name) => new CodeCleanupProfile(name);

    public IEnumerable<CodeCleanupProfile> GetProfiles(IContextBoundSettingsStore store) => myProfiles.ToList();

    /// <summary>The profile of the id, or else of the name.</summary>
    public CodeCleanupProfile FindProfile(string idOrName, IContextBoundSettingsStore store) =>
      myProfiles.FirstOrDefault(profile => profile.Id == idOrName) ?? myProfiles.FirstOrDefault(profile => profile.FullName == idOrName);

    public void AddProfile(CodeCleanupProfile profile) => myProfiles.Add(profile);
    public void RemoveProfile(CodeCleanupProfile profile) => myProfiles.Remove(profile);

    public CodeCleanupProfile GetRecentlyUsedProfile(IContextBoundSettingsStore store) =>
      FindById(store.GetValue((CodeCleanupSettings s) => s.RecentlyUsedProfile));
    public void SetRecentlyUsedProfileId(IContextBoundSettingsStore store, string id) =>
      store.SetValue((CodeCleanupSettings s) => s.RecentlyUsedProfile, id);

    public CodeCleanupProfile GetSilentCleanupProfile(IContextBoundSettingsStore store) =>
      FindById(store.GetValue((CodeCleanupSettings s) => s.SilentCleanupProfile));
    public void SetSilentCleanupProfileId(IContextBoundSettingsStore store, string id) =>
      store.SetValue((CodeCleanupSettings s) => s.SilentCleanupProfile, id);

    private CodeCleanupProfile FindById(string id) => string.IsNullOrEmpty(id) ? null : myProfiles.FirstOrDefault(profile => profile.Id == id);
  }
}
