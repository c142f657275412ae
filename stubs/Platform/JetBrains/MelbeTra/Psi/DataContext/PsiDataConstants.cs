// Stand-in for the vendor platform's PsiDataConstants: the code model's data of a data context.
using JetBrains.Application.DataContext;
using System.Collections.Generic;

namespace JetBrains.MelbeTra.Psi.DataContext
{
  public static class PsiDataConstants
  {
    /// <summary>The elements of the code that the context is about (at an editor's caret, ...).</summary>
    public static readonly DataConstant<ICollection<IDeclaredElement>> DECLARED_ELEMENTS = new DataConstant<ICollection<IDeclaredElement>>("DECLARED_ELEMENTS");
    /// <summary>The elements of the context, also those that only another context (a popup, the caret) names.</summary>
    public static readonly DataConstant<ICollection<IDeclaredElement>> DECLARED_ELEMENTS_FROM_ALL_CONTEXTS = new DataConstant<ICollection<IDeclaredElement>>("DECLARED_ELEMENTS_FROM_ALL_CONTEXTS");

    /// <summary>The nodes of the code that are selected (at an editor's caret, ...).</summary>
    public static readonly DataConstant<ICollection<JetBrains.MelbeTra.Psi.Tree.ITreeNode>> SELECTED_TREE_NODES = new DataConstant<ICollection<JetBrains.MelbeTra.Psi.Tree.ITreeNode>>("SELECTED_TREE_NODES");

    /// <summary>The expression that is selected (at an editor's caret, ...).</summary>
    public static readonly DataConstant<JetBrains.MelbeTra.Psi.Tree.ITreeNode> SELECTED_EXPRESSION = new DataConstant<JetBrains.MelbeTra.Psi.Tree.ITreeNode>("SELECTED_EXPRESSION");

    /// <summary>The document that the context is about.</summary>
    public static readonly DataConstant<PsiDocumentView> PSI_DOCUMENT_VIEW = new DataConstant<PsiDocumentView>("PSI_DOCUMENT_VIEW");

    /// <summary>The code model's file that the context is in.</summary>
    public static readonly DataConstant<IPsiSourceFile> SOURCE_FILE = new DataConstant<IPsiSourceFile>("SOURCE_FILE");
  }
}
