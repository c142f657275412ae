// Stand-in for the vendor platform's VirtualIndentingHighlighting: shows a virtual indent before a node.
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Daemon;
using JetBrains.MelbeTra.Psi.Format;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.TextControl.DocumentMarkup.VirtualIndents;

namespace JetBrains.MelbeTra.Daemon.VirtualFormatter
{
  public class VirtualIndentingHighlighting : ICustomAttributeIdHighlighting, IVirtualIndentingHighlighting
  {
    private readonly DocumentRange myRange;

    public VirtualIndentingHighlighting(ITreeNode node, VirtualIndent indent, bool beforeNode = true, bool addSpace = true)
    {
      myRange = node.GetDocumentRange();
      ParentStartOffset = indent.ParentStartOffset;
      RelativeSpaces = indent.RelativeSpaces + (addSpace ? 0 : -1);
      StartOffset = beforeNode ? myRange.StartOffset.Offset : myRange.EndOffset.Offset;
    }

    public string AttributeId => "MelbeTra Virtual Indentation";
    public string ToolTip => null;
    public string ErrorStripeToolTip => null;
    public DocumentRange CalculateRange() => myRange;
    public int ParentStartOffset { get; }
    public int RelativeSpaces { get; }
    public int StartOffset { get; }
  }
}
