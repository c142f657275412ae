// Stand-in for the vendor platform's ICustomSyntaxErrorChecker: a language's own check of the syntax
// of a text proposed for a file, in place of parsing it (a component; the platform's stand-in
// registers none).
using System.Collections.Generic;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.Rider.Model;

namespace JetBrains.MelbeTra.Feature.Services.AICore
{
  public interface ICustomSyntaxErrorChecker
  {
    bool IsAvailable(PsiLanguageType language);
    IEnumerable<BackendError> CheckSyntaxErrors(Lifetime lifetime, IPsiModule module, string text, IPsiSourceFile sourceFile);
  }
}
