/*
 * Adapts quick definition to C#: local functions are accepted in addition to the elements the
 * default service supports. Before a declaration is shown, a single declarator or accessor node is
 * swapped for the enclosing node that gives it readable context. GetPresentableTreeRange always
 * returns a one-node range built from GetSinglePresentableNode, and unmatched cases fall back to
 * the default behaviour.
 */
using JetBrains.Annotations;
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.DeclaredElements;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Util;

namespace JetBrains.Rider.Backend.Features.QuickDefinition
{
  [Language(typeof (CSharpLanguage), Instantiation.DemandAnyThreadSafe)]
  public class CSharpQuickDefinitionService : DefaultQuickDefinitionLanguageService
  {
    public override ITreeRange GetPresentableTreeRange([NotNull] ITreeNode node) => new TreeRange(CSharpQuickDefinitionService.GetSinglePresentableNode(node));

    public override bool IsSupported(IDeclaredElement declaredElement)
    {
      switch (declaredElement)
      {
        // Local functions are accepted outright; every other element is judged by the default
        // service's type checks.
        case ILocalFunction _:
          return true;
        default:
          return base.IsSupported(declaredElement);
      }
    }

    /// <summary>
    /// Maps a declarator to the multi-declarator statement or member that holds it. For `int a = 1,
    /// b = 2;` asked about b, the range then covers the whole statement rather than only `b = 2`.
    /// Accessors map to the declaration that owns them.
    /// </summary>
    [NotNull]
    private static ITreeNode GetSinglePresentableNode([NotNull] ITreeNode node)
    {
      switch (node)
      {
        case ILocalVariableDeclaration variableDeclaration:
          return MultipleLocalVariableDeclarationNavigator.GetByDeclarator(variableDeclaration);
        case IFieldDeclaration fieldDeclaration:
          return MultipleFieldDeclarationNavigator.GetByDeclarator(fieldDeclaration);
        case ILocalConstantDeclaration localConstantDeclaration:
          return MultipleLocalConstantDeclarationNavigator.GetByDeclarator(localConstantDeclaration);
        case IConstantDeclaration constantDeclaration:
          return MultipleConstantDeclarationNavigator.GetByDeclarator(constantDeclaration);
        case IEventDeclaration eventDeclaration:
          return MultipleEventDeclarationNavigator.GetByDeclarator(eventDeclaration);
        case IAccessorDeclaration accessorDeclaration:
          return AccessorOwnerDeclarationNavigator.GetByAccessorDeclaration(accessorDeclaration);
        // A local function is replaced by its parent node, so the range takes in the tree node
        // that wraps the function.
        case ILocalFunction _:
          return node.Parent;
        default:
          return node;
      }
    }
  }
}
