// Stand-in for the vendor platform's VarKeywordTooltipUtil: the tooltip of a C# var keyword, which
// names the type the keyword stands for; the code model's stand-in infers no types, so the tooltip
// is the text of the keyword's declaration.
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Daemon.CSharp.Syntax
{
  public static class VarKeywordTooltipUtil
  {
    public static RichText GetVarKeywordTooltip(ITreeNode varKeywordOwner) => new RichText(varKeywordOwner.GetText());
  }
}
