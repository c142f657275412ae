// Stand-in for the vendor platform's SymbolCodeService: the code of the first declaration of each code
// element named by its CLR name, in the code model.
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.AI.Functions.Symbols
{
  [SolutionComponent]
  public class SymbolCodeService
  {
    private readonly ISolution mySolution;

    public SymbolCodeService(ISolution solution) { mySolution = solution; }

    public Task<SymbolCodeResult> GetCodeOfSymbols(Lifetime lifetime, List<string> clrNames, CodeEntityKind kind)
    {
      var fragments = new List<object>();
      foreach (var clrName in clrNames)
      {
        var declaration = SymbolLookup.ByClrName(mySolution, clrName).SelectMany(element => element.GetDeclarations()).FirstOrDefault();
        if (declaration == null) continue;
        fragments.Add(new DeclaredElementCodeFragmentResult(clrName, new CodeFragment(declaration.GetText(), declaration.GetSourceFile()?.GetLocation().FullPath)));
      }
      return Task.FromResult(new SymbolCodeResult(new CodeFragmentsResult(fragments)));
    }
  }
}
