// Stand-in for the vendor platform's CleanupToolViewModelFactory: makes the view models of the code cleanup's
// profiles, from the profiles that the settings hold.
using JetBrains.Application;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup2.ViewModels
{
  [ShellComponent]
  public class CleanupToolViewModelFactory
  {
    public CleanupProfileViewModel InitializeProfile(Lifetime lifetime, CodeCleanupProfile profile, bool isRecentlyUsed, bool isSilent, bool readOnly) =>
      new CleanupProfileViewModel(profile, isRecentlyUsed, isSilent);
  }
}
