// Stand-in for the vendor platform's EditorConfigNotification: whether an options page warns that a
// config file overrides its settings for the current file, and the two files' names.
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
    }

    public IProperty<bool> ShouldShowEditorConfigWarning { get; }
    public IProperty<string> ConfigFileName { get; }
    public IProperty<string> CurrentFileName { get; }
  }
}
