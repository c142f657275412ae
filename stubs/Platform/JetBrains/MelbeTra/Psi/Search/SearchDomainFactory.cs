// Stand-in for the vendor platform's SearchDomainFactory: the domains of searches.
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Psi.Search
{
  [SolutionComponent]
  public class SearchDomainFactory
  {
    public static readonly SearchDomainFactory Instance = new SearchDomainFactory();

    public ISearchDomain CreateSearchDomain(ISolution solution) => CreateSearchDomain(solution, false);
    /// <summary>The whole solution (with or without the libraries; the stand-in's code model has none).</summary>
    public ISearchDomain CreateSearchDomain(ISolution solution, bool withLibraries) => new SearchDomain(true, new IPsiModule[0]);

    /// <summary>The file's module (the stand-in's domains hold modules).</summary>
    public ISearchDomain CreateSearchDomain(IPsiSourceFile sourceFile) => new SearchDomain(false, new[] { sourceFile.PsiModule });

    /// <summary>The places where the internal members of the module can be seen: the module (whose friends are not known here).</summary>
    public ISearchDomain CreateInternalAccessibilityDomain(IPsiModule module) => new SearchDomain(false, module == null ? new IPsiModule[0] : new[] { module });
  }
}
