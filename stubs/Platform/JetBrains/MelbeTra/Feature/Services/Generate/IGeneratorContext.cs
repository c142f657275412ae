// Stand-in for the vendor platform's IGeneratorContext: what a generate action offers, what is chosen
// (the input), its options and the solution it runs in.
using System.Collections.Generic;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Generate
{
  public interface IGeneratorContext
  {
    ISolution Solution { get; }
    PsiLanguageType PresentationLanguage { get; }
    IList<IGeneratorElement> ProvidedElements { get; }
    List<IGeneratorElement> InputElements { get; }
    IList<IGeneratorOption> Options { get; }
  }
}
