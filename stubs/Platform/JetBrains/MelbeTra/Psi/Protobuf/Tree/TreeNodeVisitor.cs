// Stand-in for the vendor platform's Protocol Buffers TreeNodeVisitor: visits the Protocol Buffers nodes by their kind; each
// kind's visit falls back to VisitNode.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.Protobuf.Tree
{
  public abstract class TreeNodeVisitor<TContext>
  {
    public virtual void VisitNode(ITreeNode node, TContext context)
    {
    }

    public virtual void VisitEnumDeclaration(IEnumDeclaration enumDeclarationParam, TContext context) => VisitNode(enumDeclarationParam, context);
    public virtual void VisitMessageDeclaration(IMessageDeclaration messageDeclarationParam, TContext context) => VisitNode(messageDeclarationParam, context);
  }
}
