/*
 * Answers spell checks by forwarding each word to the spell checker model through Rd calls.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Application;
using JetBrains.Application.Settings;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Features.ReSpeller.Settings;
using JetBrains.MelbeTra.Features.ReSpeller.SpellEngine.SpellBackend;
using JetBrains.MelbeTra.Psi.Util.Luids;
using JetBrains.Rider.Model;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ReSpeller
{
  [SolutionComponent]
  public class RiderSpellEngineBackend : SpellServiceBackendStub
  {
    private readonly ILogger myLogger;
    private readonly SpellCheckerModel mySpellCheckerModel;

    /// <summary>
    /// The call runs with SynchronousScheduler, is turned into a Task and awaited without the
    /// captured context; the model's answer is returned unchanged.
    /// </summary>
    public override async Task<bool> IsCorrect(string word)
    {
      // interesting question: it is enough to use single word dictionary or words should be grouped by lexem?
      return await mySpellCheckerModel.IsCorrect.Start(word, SynchronousScheduler.Instance).AsTask().ConfigureAwait(false);
    }

    /// <summary>
    /// Suggestions are returned exactly as the model sends them.
    /// </summary>
    public override async Task<IReadOnlyCollection<string>> Suggestions(string word)
    {
      return await mySpellCheckerModel.Suggest.Start(word, SynchronousScheduler.Instance).AsTask().ConfigureAwait(false);
    }
  }
}
