// Stand-in for the vendor platform's access to a language's conversion rule: the rule is the
// language's service (a [Language] component), or null where the language has none.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi
{
  public static class TypeConversionRuleEx
  {
    public static ITypeConversionRule TypeConversionRule(this PsiLanguageType language, ITreeNode context) =>
      JetBrains.MelbeTra.Resources.Shell.Shell.Instance.GetComponent<ILanguageManager>().TryGetService<ITypeConversionRule>(language);
  }
}
