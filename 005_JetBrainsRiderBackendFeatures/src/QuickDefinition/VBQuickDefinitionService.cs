/*
 * For Visual Basic, quick definition shows the whole enclosing declaration statement instead of a
 * single declarator. A local variable declaration climbs to its declaration list and then to the
 * local declaration statement. A field-style variable declaration climbs to its list and then to
 * the multiple-variable declaration. Any other node is shown unchanged, wrapped as a one-node
 * range.
 */
using JetBrains.Application.Parts;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.MelbeTra.Psi.Util;
using JetBrains.MelbeTra.Psi.VB;
using JetBrains.MelbeTra.Psi.VB.Tree;

namespace JetBrains.Rider.Backend.Features.QuickDefinition
{
  [Language(typeof(VBLanguage), InstantiationEx.LegacyDefault)]
  public class VBQuickDefinitionService : DefaultQuickDefinitionLanguageService
  {
    public override ITreeRange GetPresentableTreeRange(ITreeNode node)
    {
      return new TreeRange(GetSinglePresentableNode(node));
    }

    private static ITreeNode GetSinglePresentableNode(ITreeNode node)
    {
      switch (node) {
        case ILocalVariableDeclaration localVariableDeclaration:
          // Declarators recurse once so the list case below maps them to the statement, e.g. one
          // name in "Dim a, b As Integer" shows the whole Dim line.
          return GetSinglePresentableNode(LocalDeclarationListNavigator.GetByDeclaration(localVariableDeclaration));
        case ILocalDeclarationList localDeclarationList:
          return LocalDeclarationStatementNavigator.GetByDeclarationList(localDeclarationList);
        case IVariableDeclaration variableDeclaration:
          return GetSinglePresentableNode(VariableDeclarationListNavigator.GetByDeclaration(variableDeclaration));
        case IVariableDeclarationList variableDeclarationList:
          return MultipleVariableDeclarationNavigator.GetByDeclarationList(variableDeclarationList);
        default:
          return node;
      }
    }
  }
}
