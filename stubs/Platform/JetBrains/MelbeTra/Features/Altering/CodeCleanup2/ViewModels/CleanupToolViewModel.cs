// Stand-in for the vendor platform's view model of the code cleanup's profiles: the profiles, the selected one,
// and the commands that add an empty profile, copy the selected one or remove it (in the settings' profiles).
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup2.ViewModels
{
  /// <summary>
  /// Profile view models are built once from the settings component's profiles; adding or
  /// duplicating stores the profile, appends its view model and selects it, while removal skips
  /// read-only or unselected profiles and clears the selection.
  /// </summary>
  public class CleanupToolViewModel
  {
    private readonly CodeCleanupSettingsComponent mySettingsComponent;
    private readonly CleanupToolViewModelFactory myFactory;
    private readonly Lifetime myLifetime;

    public CleanupToolViewModel(Lifetime lifetime, CodeCleanupSettingsComponent settingsComponent, CleanupToolViewModelFactory factory)
    {
      myLifetime = lifetime;
      mySettingsComponent = settingsComponent;
      myFactory = factory;
      Profiles = new ObservableCollection<CleanupProfileViewModel>(settingsComponent.GetProfiles(null).Select(profile => factory.InitializeProfile(lifetime, profile, false, false, false)));
      AddEmptyProfileCommand = new CleanupCommand(() => Add(settingsComponent.CreateEmptyProfile("New profile")));
      DuplicateSelectedProfileCommand = new CleanupCommand(() => Add(SelectedCleanupProfile.Value.ToData().Clone(SelectedCleanupProfile.Value.Name.Value + " copy")));
      RemoveSelectedProfileCommand = new CleanupCommand(() =>
      {
        var selected = SelectedCleanupProfile.Value;
        if (selected == null || selected.IsReadOnly.Value) return;
        mySettingsComponent.RemoveProfile(selected.ToData());
        Profiles.Remove(selected);
        SelectedCleanupProfile.Value = null;
      });
    }

    public ObservableCollection<CleanupProfileViewModel> Profiles { get; }
    public IProperty<CleanupProfileViewModel> SelectedCleanupProfile { get; } = new Property<CleanupProfileViewModel>("SelectedCleanupProfile");
    public ICommand AddEmptyProfileCommand { get; }
    public ICommand DuplicateSelectedProfileCommand { get; }
    public ICommand RemoveSelectedProfileCommand { get; }

    private void Add(CodeCleanupProfile profile)
    {
      mySettingsComponent.AddProfile(profile);
      var viewModel = myFactory.InitializeProfile(myLifetime, profile, false, false, false);
      Profiles.Add(viewModel);
      SelectedCleanupProfile.Value = viewModel;
    }
  }
}
