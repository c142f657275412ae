/*
 * Bridges spell checking to the frontend engine through the protocol model. Each model set on the
 * property receives a dictionary built from all injected sources, kept current with their later
 * changes. Spelling checks and suggestion requests become protocol calls on the model currently
 * set; while none is set they return an empty list or null. The cached spell service wraps this
 * backend, and its cache is reset whenever the engine updates.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Features.ReSpeller;
using JetBrains.MelbeTra.Features.ReSpeller.Settings;
using JetBrains.MelbeTra.Features.ReSpeller.SpellEngine;
using JetBrains.MelbeTra.Features.ReSpeller.SpellEngine.SpellBackend;
using JetBrains.MelbeTra.Features.ReSpeller.SpellEngine.SpellBackend.KnownBackends.CachedServices;
using JetBrains.MelbeTra.Features.ReSpeller.SpellEngine.Sources;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ReSpeller
{
  [ShellComponent]
  public sealed class RiderSpellServiceBackend : SpellServiceBackendBase, IWordSpellerBackend
  {
    private readonly Lifetime myLifetime;
    internal Property<SpellCheckerModel> SpellCheckerModel { get; }

    public RiderSpellServiceBackend(Lifetime lifetime,
      IEnumerable<IDictionarySource> dictionarySources)
    {
      myLifetime = lifetime;
      // The list is built once, so every model set walks the same sources instead of
      // re-enumerating the injected sequence.
      var dictionarySourcesList = dictionarySources.ToList();
      SpellCheckerModel = new Property<SpellCheckerModel>("SpellCheckerModel");
      EngineUpdated.Advise(lifetime, _ => SpellService.ResetCache());
      // For each model set, the dictionary is rebuilt from all sources. It follows their later
      // additions and removals until lt ends, when the model is replaced or cleared (the solution's
      // watcher clears it when its solution closes: no model, no dictionary).
      SpellCheckerModel.ForEachValue_NotNull(lifetime, (lt, spellCheckerModel) =>
        {
          var rdDictionary = new RdDictionary();
          foreach (var source in dictionarySourcesList)
          {
            rdDictionary.Content.AddAll(source.GetAllWords(ReSpellerExtension.Language));
            // Subscribed under lt, so the dictionary of a replaced or cleared model stops
            // receiving source changes.
            source.ContentUpdated.Advise(lt, e =>
            {
              switch (e.Kind)
              {
                case AddRemove.Add:
                  rdDictionary.Content.Add(e.Value);
                  break;
                case AddRemove.Remove:
                  rdDictionary.Content.Remove(e.Value);
                  break;
              }
            });
          }

          // The model gets the dictionary only after it holds every source's initial words.
          spellCheckerModel.RdDictionary.Value = rdDictionary;
        }
      );
      SpellService = new WordSpellCachedService(this);
    }

    public override ISpellService SpellService { get; }

    public async Task<IReadOnlyCollection<string>> QueryWordSuggestionsAsync(string word)
    {
      if (SpellCheckerModel.Value == null)
      {
        // With no model, suggestions are an empty list rather than null, unlike
        // QueryIsCorrectAsync.
        return EmptyList<string>.Instance;
      }

      // The call is bound to the component's lifetime rather than a caller's, so only that
      // lifetime's end cancels it.
      return await SpellCheckerModel.Value.Suggest.Start(myLifetime, word,
        SynchronousScheduler.Instance).AsTask().ConfigureAwait(false);
    }

    public async Task<Dictionary<string, bool>> QueryIsCorrectAsync(Lifetime lifetime, List<string> words)
    {
      if (SpellCheckerModel.Value == null)
      {
        // Null means there was no answer at all, which callers must tell apart from a dictionary
        // of results.
        return null;
      }

      var result = await SpellCheckerModel.Value.AreCorrect.Start(lifetime, words,
        SynchronousScheduler.Instance).AsTask().ConfigureAwait(false);
      // Words and results are paired by position. For example, ["teh", "the"] with [false, true]
      // gives teh→false and the→true. A word repeated in the list makes ToDictionary throw, and
      // Zip drops any words beyond the length of the result.
      return words.Zip(result).ToDictionary(x => x.Item1, y => y.Item2);
    }
  }
}
