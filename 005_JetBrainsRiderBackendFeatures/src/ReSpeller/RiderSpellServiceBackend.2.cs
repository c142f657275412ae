/*
 * Acts as the shell-wide spell backend, talking to whichever protocol model is currently set in
 * SpellCheckerModel. For each model value it builds a dictionary from every source's words, keeps
 * it in step with their additions and removals, and sends it to the model. Suggestion and
 * correctness queries are forwarded to the current model as protocol calls. SpellService wraps
 * this backend in a WordSpellCachedService.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using System.Linq;
using JetBrains.Application;
using JetBrains.Collections.Viewable;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Features.ReSpeller.SpellEngine;
using JetBrains.MelbeTra.Features.ReSpeller.SpellEngine.SpellBackend;
using JetBrains.MelbeTra.Features.ReSpeller.SpellEngine.SpellBackend.KnownBackends.CachedServices;
using JetBrains.MelbeTra.Features.ReSpeller.SpellEngine.Sources;
using JetBrains.Util;
using JetBrains.Util.DataStructures;

namespace JetBrains.Rider.Backend.Features.ReSpeller
{
  [ShellComponent]
  public sealed class RiderSpellServiceBackend: SpellServiceBackendBase, IWordSpellerBackend
  {
    private readonly Lifetime myLifetime;
    internal Property<SpellCheckerModel> SpellCheckerModel { get; }
    public override ISpellService SpellService { get; }

    public RiderSpellServiceBackend(Lifetime lifetime, IEnumerable<IDictionarySource> dictionarySources)
    {
      myLifetime = lifetime;
      var dictionarySourcesList = dictionarySources.ToList();
      SpellCheckerModel = new Property<SpellCheckerModel>("SpellCheckerModel");
      // The callback's lifetime parameter shadows the constructor's, and the word subscriptions
      // below are bound to it, so they are tied to the current model value.
      SpellCheckerModel.ForEachValue(lifetime,(lifetime, model) =>
      {
        var rdDictionary = new RdDictionary();
        foreach (var word in dictionarySourcesList.SelectMany(x => x.Words))
          rdDictionary.Content.Add(word);
        foreach (var source in dictionarySourcesList)
        source.Words.Advise(lifetime, e =>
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
        // The dictionary is sent only after it holds the initial words and the change
        // subscriptions are in place.
        model.SetDictionary.Set(rdDictionary);
      });
      SpellService = new WordSpellCachedService(this);
    }

    public async Task<IReadOnlyCollection<string>> QueryWordSuggestionsAsync(string word)
    {
      // Before a model is attached, or after it has been cleared, suggestions come back as an
      // empty list.
      if (SpellCheckerModel.Value == null)
        return EmptyList<string>.Instance;
      return await SpellCheckerModel.Value.Suggest.Start(myLifetime,word,SynchronousScheduler.Instance).AsTask().ConfigureAwait(false);;
    }

    public async Task<Dictionary<string, bool>> QueryIsCorrectAsync(Lifetime lifetime, List<string> words)
    {
      // Returns null, not an empty dictionary, when no model is attached, so callers must check
      // for null.
      if (SpellCheckerModel.Value == null)
        return null;
      var result = await SpellCheckerModel.Value.AreCorrect.Start(lifetime, words,SynchronousScheduler.Instance).AsTask().ConfigureAwait(false);
      // Answers are paired with words by position: words teh and the with results false and true
      // give teh mapped to false and the mapped to true. The words must be distinct, because
      // ToDictionary rejects a repeated key.
      return words.Zip(result).ToDictionary(x => x.Item1, x => x.Item2);
    }
  }
}
