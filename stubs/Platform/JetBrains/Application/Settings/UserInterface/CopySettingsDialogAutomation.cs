// Stand-in for the vendor platform's CopySettingsDialogAutomation: the dialog that copies settings
// between layers: what it does (its mode's name and description, its banner), the tree of the
// settings to choose among, the error that stops it, and the command that shows that error.
using System;
using System.Windows.Input;
using JetBrains.DataFlow;
using JetBrains.UI.Icons;

namespace JetBrains.Application.Settings.UserInterface
{
  public class CopySettingsDialogAutomation
  {
    public CopySettingsDialogAutomation(string modeName, string modeDescription, IconId bannerIcon, SettingsSnapshotTreeAutomationBase tree, ICommand commandShowError)
    {
      ModeName = modeName;
      ModeDescription = modeDescription;
      BannerIcon = bannerIcon;
      Tree = tree;
      CommandShowError = commandShowError;
    }

    public string ModeName { get; }
    public string ModeDescription { get; }
    public IconId BannerIcon { get; }
    public SettingsSnapshotTreeAutomationBase Tree { get; }
    public IProperty<Exception> Error { get; } = new Property<Exception>("Error");
    public ICommand CommandShowError { get; }
  }
}
