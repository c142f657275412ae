/*
 * Requires word additions and removals in the user-modifiable dictionary to run on the main
 * thread. Everything else is left to the base source, which gets the same lifetime, logger,
 * settings store and threading.
 */
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Features.ReSpeller.Settings;
using JetBrains.MelbeTra.Features.ReSpeller.SpellEngine.Sources;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ReSpeller
{
  [ShellComponent]
  public class RiderUserModifiableDictionarySource: UserModifiableDictionarySource
  {
    public RiderUserModifiableDictionarySource(Lifetime lifetime, ILogger logger, ISettingsStore settingsStore, IThreading threading) : base(lifetime, logger, settingsStore, threading)
    {
    }

    public override void AddWord(string word, ISettingsLayerInfo layer)
    {
      // The thread check runs before the base method touches any stored words; RemoveWord does the
      // same.
      Threading.AssertMainThread();
      base.AddWord(word, layer);
    }

    public override void RemoveWord(string word, ISettingsLayerInfo layer)
    {
      Threading.AssertMainThread();
      base.RemoveWord(word, layer);
    }
  }
}
