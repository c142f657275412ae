// Stand-in for the vendor platform's Visual Basic TreeNodeVisitor: visits the Visual Basic nodes by their kind; each
// kind's visit falls back to VisitNode.
using JetBrains.MelbeTra.Psi.Tree;

namespace JetBrains.MelbeTra.Psi.VB.Tree
{
  public abstract class TreeNodeVisitor<TContext>
  {
    public virtual void VisitNode(ITreeNode node, TContext context)
    {
    }

    /// <summary>
    /// Only these node kinds have their own visit in this stub, while the platform's visitor has
    /// one for every kind of Visual Basic node.
    /// </summary>
    public virtual void VisitMethodDeclaration(IMethodDeclaration methodDeclarationParam, TContext context) => VisitNode(methodDeclarationParam, context);
    public virtual void VisitEnumDeclaration(IEnumDeclaration enumDeclarationParam, TContext context) => VisitNode(enumDeclarationParam, context);
    public virtual void VisitConstructorDeclaration(IConstructorDeclaration constructorDeclarationParam, TContext context) => VisitNode(constructorDeclarationParam, context);
    public virtual void VisitModuleDeclaration(IModuleDeclaration moduleDeclarationParam, TContext context) => VisitNode(moduleDeclarationParam, context);
    public virtual void VisitVBNamespaceDeclaration(IVBNamespaceDeclaration vBNamespaceDeclarationParam, TContext context) => VisitNode(vBNamespaceDeclarationParam, context);
    public virtual void VisitImportDirectivesSection(IImportDirectivesSection importDirectivesSectionParam, TContext context) => VisitNode(importDirectivesSectionParam, context);
    public virtual void VisitClassDeclaration(IClassDeclaration classDeclarationParam, TContext context) => VisitNode(classDeclarationParam, context);
    public virtual void VisitDocCommentBlockNode(IDocCommentBlock docCommentBlockNodeParam, TContext context) => VisitNode(docCommentBlockNodeParam, context);
  }
}
