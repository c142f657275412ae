// Stand-in for the vendor platform's AINameSuggestionsProviderBase: the AI assistant's names for an
// element (a rename asks for them). It asks nothing while the assistant is off, else sends the
// assistant the element's name and kind through the provider's query session and gives back the
// names of its answer, one a line.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.ProjectModel;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.AI.Suggestions
{
  public abstract class AINameSuggestionsProviderBase
  {
    protected AINameSuggestionsProviderBase(ISolution solution, IPsiFiles psiFiles)
    {
    }

    public abstract bool AreSuggestionsEnabled();

    public abstract IconId GetSuggestionIcon();

    protected abstract IQuerySession GetQuerySession();

    public abstract void LogSuggestionSession(string prompt, string response);

    public virtual async Task<List<string>> GetSuggestionsAsync(Lifetime lifetime, ISolution solution, IDeclaredElement declaredElement)
    {
      if (!AreSuggestionsEnabled())
        return new List<string>();
      var prompt = $"Suggest names for the {declaredElement.GetElementType()?.PresentableName} '{declaredElement.ShortName}', one a line.";
      var response = await GetQuerySession().Query(lifetime, prompt);
      LogSuggestionSession(prompt, response);
      return (response ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).ToList();
    }
  }
}
