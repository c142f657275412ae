// Stand-in for the vendor platform's CleanupProfileViewModel: a code cleanup profile as its options page edits it:
// its name (renamed through the renaming mode), whether it is read-only (a built-in one) or the silent cleanup's,
// its state and its steps. The steps are the code cleanup modules of the code model, which is not here: none.
using System;
using System.Collections.Generic;
using System.Windows.Input;
using JetBrains.DataFlow;
using JetBrains.MelbeTra.Feature.Services.CodeCleanup;

namespace JetBrains.MelbeTra.Features.Altering.CodeCleanup2.ViewModels
{
  public class CleanupProfileViewModel
  {
    public enum ModificationState { NotChanged, Changed }

    private readonly CodeCleanupProfile myProfile;

    public CleanupProfileViewModel(CodeCleanupProfile profile, bool isRecentlyUsed, bool isSilent)
    {
      myProfile = profile;
      IsRecentlyUsed = isRecentlyUsed;
      Name = new Property<string>("Name", profile.FullName);
      NewName = new Property<string>("NewName", profile.FullName);
      IsReadOnly = new Property<bool>("IsReadOnly", profile.IsDefault);
      IsDefaultForSilentCleanupProperty = new Property<bool>("IsDefaultForSilentCleanup", isSilent);
      StateProperty = new Property<ModificationState>("State", ModificationState.NotChanged);
      SwitchToRenamingModeCommand = new CleanupCommand(() => NewName.Value = Name.Value);
      SaveAndSwitchFromRenamingModeCommand = new CleanupCommand(() =>
      {
        if (NewName.Value == Name.Value) return;
        Name.Value = myProfile.Name = NewName.Value;
        StateProperty.Value = ModificationState.Changed;
      });
      SwitchFromEditModeCommand = new CleanupCommand(() => { });
    }

    public Guid Uid { get; } = Guid.NewGuid();
    public bool IsRecentlyUsed { get; }
    public IProperty<string> Name { get; }
    public IProperty<string> NewName { get; }
    public IProperty<bool> IsReadOnly { get; }
    public IProperty<bool> IsDefaultForSilentCleanupProperty { get; }
    public IProperty<ModificationState> StateProperty { get; }
    public IDictionary<object, object> AdditionalData { get; } = new Dictionary<object, object>();
    public IReadOnlyList<CleanupItemModel> Tasks { get; } = Array.Empty<CleanupItemModel>();
    public ICommand SwitchToRenamingModeCommand { get; }
    public ICommand SaveAndSwitchFromRenamingModeCommand { get; }
    public ICommand SwitchFromEditModeCommand { get; }

    public CodeCleanupProfile ToData() => myProfile;
  }
}
