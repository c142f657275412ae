// Stand-in for the vendor platform's EditorConfigNotification: whether an options page warns that a
// config file overrides its settings for the current file, the two files' names, whether it offers to
// edit the config file, and the command that opens the help on config files (the IDE's browser, not here).
using System;
using System.Windows.Input;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Feature.Services.EditorConfig
{
  public class EditorConfigNotification
  {
    public EditorConfigNotification(Lifetime lifetime)
    {
      ShouldShowEditorConfigWarning = new Property<bool>(lifetime, "ShouldShowEditorConfigWarning");
      ConfigFileName = new Property<string>(lifetime, "ConfigFileName");
      CurrentFileName = new Property<string>(lifetime, "CurrentFileName");
      ShouldShowEditorConfigEditLink = new Property<bool>(lifetime, "ShouldShowEditorConfigEditLink");
    }

    public IProperty<bool> ShouldShowEditorConfigWarning { get; }
    public IProperty<string> ConfigFileName { get; }
    public IProperty<string> CurrentFileName { get; }
    public IProperty<bool> ShouldShowEditorConfigEditLink { get; }
    public ICommand GoToEditorConfigOrg { get; } = new NoHelp();

    private sealed class NoHelp : ICommand
    {
      public event EventHandler CanExecuteChanged { add { } remove { } }
      public bool CanExecute(object parameter) => true;
      public void Execute(object parameter) { }
    }
  }
}
