// Stand-in for the vendor platform's DomainSpecificSearcherFactoryBase: what a language's searcher adds to
// the search of an element's usages.
using System.Collections.Generic;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Psi.Search
{
  public abstract class DomainSpecificSearcherFactoryBase
  {
    public virtual bool IsCompatibleWithLanguage(PsiLanguageType languageType) => false;

    /// <summary>Results that a search of the element's usages finds beside its references.</summary>
    public virtual IEnumerable<FindResult> GetRelatedFindResults(IDeclaredElement element) => EmptyList<FindResult>.Instance;
  }
}
