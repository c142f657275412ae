/*
 * Supplies quick documentation for a var keyword. The tooltip text that VarKeywordTooltipUtil
 * builds from the stored owner node becomes the title, and the body is null. The presenter has no
 * identity and no navigation: GetId gives an empty string, Resolve gives null, and OpenInEditor
 * and ReadMore do nothing.
 */
using JetBrains.MelbeTra.Daemon.CSharp.Syntax;
using JetBrains.MelbeTra.Feature.Services.QuickDoc;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.Presenters;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.UI.RichText;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.QuickDoc.CSharp
{
  public class CSharpVarQuickDocPresenter : IQuickDocPresenter
{
    ITreeNode VarKeywordOwnerNode { get; }

    public CSharpVarQuickDocPresenter(ITreeNode varKeywordOwnerNode)
    {
      VarKeywordOwnerNode = varKeywordOwnerNode;
    }

    public QuickDocTitleAndText GetHtml(PsiLanguageType presentationLanguage)
    {
      var tooltipText = VarKeywordTooltipUtil.GetVarKeywordTooltip(VarKeywordOwnerNode);

      return new QuickDocTitleAndText(tooltipText, (RichText) null);
    }
    
    public string GetId()
    {
      return "";
    }

    public IQuickDocPresenter Resolve(string id)
    {
      return null;
    }

    public void OpenInEditor(string navigationId = "")
    {
    }

    public void ReadMore(string navigationId = "")
    {
    }
  }
}
