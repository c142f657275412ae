// Stand-in for the vendor platform's ISettingsLayersModificationDialogOwner: shows the dialog that
// chooses the settings to copy between layers, and goes on when the user confirms.
using System;
using JetBrains.Application.DataContext;
using JetBrains.Application.Settings.UserInterface;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.Layers.Actions
{
  public interface ISettingsLayersModificationDialogOwner
  {
    void ShowDialog(Lifetime lifetime, CopySettingsDialogAutomation viewModel, IDataContext context, Action onSuccess);
  }
}
