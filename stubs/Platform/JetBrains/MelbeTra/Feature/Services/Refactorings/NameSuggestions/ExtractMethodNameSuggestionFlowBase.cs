// Stand-in for the vendor platform's ExtractMethodNameSuggestionFlowBase: the prompt that asks the AI
// assistant for the names of an extracted method (none without code), and the names of its answer,
// one a line, that are identifiers.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.AI.Explain;
using JetBrains.MelbeTra.Psi.Naming;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings.NameSuggestions
{
  public abstract class ExtractMethodNameSuggestionFlowBase
  {
    protected ExtractMethodNameSuggestionFlowBase(ICodeSetProvider codeSetProvider, NamingManager namingManager)
    {
    }

    protected string ComposePrompt(Lifetime lifetime, ExtractMethodNameSuggestionContext context) =>
      string.IsNullOrWhiteSpace(context.Code) ? null : "Suggest names for a method with this body, one a line:\n" + context.Code;

    protected List<string> ParseResponse(string response, ExtractMethodNameSuggestionContext context) =>
      (response ?? "").Split('\n', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
        .Where(name => (char.IsLetter(name[0]) || name[0] == '_') && name.All(c => char.IsLetterOrDigit(c) || c == '_')).ToList();
  }
}
