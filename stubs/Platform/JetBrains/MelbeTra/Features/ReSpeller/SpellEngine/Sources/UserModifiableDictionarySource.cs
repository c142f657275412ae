// Stand-in for the vendor platform's UserModifiableDictionarySource: the user's words, kept in the ignored words of the
// settings layers, which quick fixes and the settings add to and remove from.
using System.Collections.Generic;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.UserInterface;
using JetBrains.Application.Threading;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Features.ReSpeller.Settings;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Features.ReSpeller.SpellEngine.Sources
{
  /// <summary>
  /// Every read and write goes to the application-wide ignored words, whatever language or layer is
  /// passed; add and remove always fire an event, changed or not.
  /// </summary>
  public class UserModifiableDictionarySource : IDictionarySource
  {
    private readonly ISettingsStore mySettingsStore;
    private readonly Signal<SetEvent<string>> myContentUpdated = new();

    public UserModifiableDictionarySource(Lifetime lifetime, ILogger logger, ISettingsStore settingsStore, IThreading threading)
    {
      mySettingsStore = settingsStore;
      Threading = threading;
    }

    protected IThreading Threading { get; }

    public ISource<SetEvent<string>> ContentUpdated => myContentUpdated;

    public IEnumerable<string> GetAllWords(string language) =>
      mySettingsStore.BindToContextTransient(ContextRange.ApplicationWide).GetIgnoredWords();

    public virtual void AddWord(string word, ISettingsLayerInfo layer)
    {
      mySettingsStore.BindToContextTransient(ContextRange.ApplicationWide).AddIgnoredWord(word);
      myContentUpdated.Fire(new SetEvent<string>(AddRemove.Add, word));
    }

    public virtual void RemoveWord(string word, ISettingsLayerInfo layer)
    {
      mySettingsStore.BindToContextTransient(ContextRange.ApplicationWide).RemoveIgnoredWord(word);
      myContentUpdated.Fire(new SetEvent<string>(AddRemove.Remove, word));
    }
  }
}
