// Stand-in for the vendor platform's C# provider of the AI assistant's chat context: names C# for a
// module whose code is C#.
using JetBrains.MelbeTra.Feature.Services.AI.Context;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.AI.CSharp.Context
{
  [SolutionComponent]
  public class CSharpChatContextProvider : ILanguageOrTechnologyChatContextProvider
  {
    public string GetLanguageOrTechnologyPresentation(IPsiModule module) => module.PsiLanguage is CSharpLanguage ? "C#" : null;
  }
}
