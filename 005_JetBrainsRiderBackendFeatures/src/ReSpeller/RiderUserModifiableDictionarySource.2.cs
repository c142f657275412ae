/*
 * Wraps the base user dictionary so that adding or removing a word first asserts that it runs on
 * the main thread, and only then lets the base class make the change with the given settings
 * layer.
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
    public RiderUserModifiableDictionarySource(Lifetime lifetime,
      ILogger logger,
      ISettingsStore settingsStore,
      IThreading threading) : base(lifetime, logger, settingsStore, threading)
    {
    }

    public override void AddWord(string word, ISettingsLayerInfo layer)
    {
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
