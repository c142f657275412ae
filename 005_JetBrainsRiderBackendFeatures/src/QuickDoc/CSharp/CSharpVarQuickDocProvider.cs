/*
 * Offers quick documentation on the `var` keyword when the declared type involves a value tuple.
 * CanNavigate needs two conditions. First, either a selected node sits in a declaration expression
 * with a parenthesized designation, or the first declared element with an XML doc ID names a
 * ValueTuple type. Second, some selected node lies inside a var-using declaration, expression or
 * pattern. Resolve repeats that owner search and passes the node to CSharpVarQuickDocPresenter, so
 * it depends on CanNavigate having succeeded first.
 */
using System.Collections.Generic;
using System.Linq;
using System;
using JetBrains.Annotations;
using JetBrains.Application.DataContext;
using JetBrains.Application.Threading;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.MelbeTra.Feature.Services.QuickDoc;
using JetBrains.MelbeTra.Feature.Services.QuickDoc.Infrastructure;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.CSharp;
using JetBrains.MelbeTra.Psi.CSharp.DeclaredElements;
using JetBrains.MelbeTra.Psi.CSharp.Tree;
using JetBrains.MelbeTra.Psi.DataContext;
using JetBrains.MelbeTra.Psi.ExtensionsAPI.Tree;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.TextControl;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.QuickDoc.CSharp
{
  [QuickDocProvider(-500)]
  public class CSharpVarQuickDocProvider : IQuickDocProvider
  {
    /// <summary>
    /// Yields the var keyword of the nearest containing node of each of four kinds, in a fixed
    /// order, and yields null where a kind has no such ancestor or no var.
    /// </summary>
    [NotNull]
    [ItemCanBeNull]
    private static IEnumerable<ITokenNode> GenerateVarCandidates([NotNull] ITreeNode node)
    {
      yield return node.ContainingNodes<IMultipleLocalVariableDeclaration>().ToEnumerable().FirstOrDefault()?.VarKeyword;
      yield return node.ContainingNodes<IDeclarationExpression>().ToEnumerable().FirstOrDefault()?.VarKeyword;
      yield return node.ContainingNodes<IVarPattern>().ToEnumerable().FirstOrDefault()?.VarKeyword;
      yield return node.ContainingNodes<IVarDeconstructionPattern>().ToEnumerable().FirstOrDefault()?.VarKeyword;
    }

    /// <summary>
    /// Checks the four kinds of var owner for each selected node in order and returns the first one
    /// whose VarKeyword is set. If the nearest local declaration uses an explicit type, the search
    /// falls through to the next kind instead of stopping. The result is null when nothing is
    /// selected or nothing matches.
    /// </summary>
    [CanBeNull]
    private static ITreeNode TryFindVarOwner([NotNull] IDataContext context)
    {
      var treeNodes = context.GetData(PsiDataConstants.SELECTED_TREE_NODES);
      return treeNodes?.Select<ITreeNode, ITreeNode>(node =>
      {
        var multipleDeclaration = node.ContainingNodes<IMultipleLocalVariableDeclaration>().ToEnumerable().FirstOrDefault();
        if (multipleDeclaration?.VarKeyword != null)
          return multipleDeclaration;
        var declarationExpression = node.ContainingNodes<IDeclarationExpression>().ToEnumerable().FirstOrDefault();
        if (declarationExpression?.VarKeyword != null)
          return declarationExpression;
        var varPattern = node.ContainingNodes<IVarPattern>().ToEnumerable().FirstOrDefault();
        if (varPattern?.VarKeyword != null)
          return varPattern;
        var varDeconstructionPattern = node.ContainingNodes<IVarDeconstructionPattern>().ToEnumerable().FirstOrDefault();
        if (varDeconstructionPattern?.VarKeyword != null)
          return varDeconstructionPattern;
        return null;
      }).FirstNotNull<ITreeNode>();
    }

    /// <summary>
    /// A destructuring selection suffices on its own; otherwise only the first declared element
    /// that has an XML doc ID is checked, and later elements are ignored.
    /// </summary>
    [CanBeNull]
    private static bool HasValueTupleElement([NotNull] IDataContext context)
    {
      if (IsDestructuring(context.GetData(PsiDataConstants.SELECTED_TREE_NODES)))
        return true;
      var xmlDocIdOwner = context.GetData(PsiDataConstants.DECLARED_ELEMENTS)?.OfType<IXmlDocIdOwner>().ToList().FirstOrDefault();
      return xmlDocIdOwner != null && IsValueTuple(xmlDocIdOwner);
    }

    public bool CanNavigate(IDataContext context) => HasValueTupleElement(context) && TryFindVarOwner(context) != null;

    /// <summary>
    /// Null input gives false. Every containing declaration expression is checked, not just the
    /// nearest, and each visited node is asserted valid first.
    /// </summary>
    private static bool IsDestructuring([CanBeNull] IEnumerable<ITreeNode> nodes)
    {
      if (nodes == null)
        return false;
      return nodes.Any(node =>
      {
        node.AssertIsValid("");
        foreach (var parent in node.ContainingNodes<IDeclarationExpression>())
        {
          parent.AssertIsValid("");
          if (parent.Designation is IParenthesizedVariableDesignation)
            return true;
        }
        return false;
      });
    }

    /// <summary>
    /// Ordinal comparison keeps the match culture-independent; any doc ID that begins with the
    /// prefix matches, whatever follows it.
    /// </summary>
    private static bool IsValueTuple([NotNull] IXmlDocIdOwner element) => element.XMLDocId.StartsWith(CSharpVarQuickDocProvider.VALUETUPLE_XML_DOC_ID_PREFIX, StringComparison.Ordinal);

    /// <summary>
    /// The owner is asserted non-null, so calling this when CanNavigate would be false fails rather
    /// than building a presenter; the language is always reported as C#.
    /// </summary>
    public void Resolve(IDataContext context, Action<IQuickDocPresenter, PsiLanguageType> resolved) => resolved(new CSharpVarQuickDocPresenter(TryFindVarOwner(context).NotNull("TryFindVarOwner(context)")), CSharpLanguage.Instance);

    /// <summary>
    /// Prepends the "T:" marker that XML doc IDs use for types, so IsValueTuple can compare against
    /// the doc ID string directly.
    /// </summary>
    [NotNull]
    private static readonly string VALUETUPLE_XML_DOC_ID_PREFIX = "T:" + PredefinedType.VALUETUPLE_FQN_STRING_PREFIX;
  }
}
