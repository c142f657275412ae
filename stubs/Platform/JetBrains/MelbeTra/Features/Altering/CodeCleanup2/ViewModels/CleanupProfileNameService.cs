// Stand-in for the vendor platform's CleanupProfileNameService: whether a name may name a new code cleanup profile
// (not blank and not taken).
using System.Linq;
using JetBrains.Application;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup2.ViewModels
{
  [ShellComponent]
  public class CleanupProfileNameService
  {
    private readonly CodeCleanupSettingsComponent mySettingsComponent;

    public CleanupProfileNameService(CodeCleanupSettingsComponent settingsComponent) { mySettingsComponent = settingsComponent; }

    public bool IsValidName(string name) =>
      !string.IsNullOrWhiteSpace(name) && mySettingsComponent.GetProfiles(null).All(profile => profile.FullName != name);
  }
}
