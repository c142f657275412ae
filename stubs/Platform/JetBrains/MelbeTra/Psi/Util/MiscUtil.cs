// Stand-in for the vendor platform's MiscUtil: the search domains of elements of the code.
using System.Linq;
using JetBrains.MelbeTra.Psi.Search;

namespace JetBrains.MelbeTra.Psi.Util
{
  public static class MiscUtil
  {
    /// <summary>Where a parameter may be used: the modules of the files that declare it.</summary>
    public static ISearchDomain GetParameterLocalSearchDomain(IParameter parameter) =>
      new SearchDomain(false, parameter.GetDeclarations().Select(declaration => declaration.GetSourceFile()?.PsiModule).Where(module => module != null));
  }
}
