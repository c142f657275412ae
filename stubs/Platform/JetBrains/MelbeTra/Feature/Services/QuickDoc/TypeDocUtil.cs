// Stand-in for the vendor platform's TypeDocUtil: the name of a compiled element in its documentation.
using JetBrains.MelbeTra.Psi;

namespace JetBrains.MelbeTra.Feature.Services.QuickDoc
{
  public static class TypeDocUtil
  {
    public static string GetPresentableName(ICompiledElement element) => element.ShortName;
  }
}
