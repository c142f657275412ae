// Stand-in for the vendor platform's helpers of formatters: the formatter of a tree's language (a [Language] service).
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Resources.Shell;

namespace JetBrains.MelbeTra.Psi.CodeStyle
{
  public static class CodeFormatterEx
  {
    public static ICodeFormatter GetCodeFormatter(this ITreeNode node) =>
      Shell.Instance.GetComponent<ILanguageManager>().TryGetService<ICodeFormatter>(node.Language);
  }
}
