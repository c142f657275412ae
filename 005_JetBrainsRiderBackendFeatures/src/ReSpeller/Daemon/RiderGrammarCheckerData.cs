/*
 * Holds the inputs for one grammar check, fixed at construction: the tree nodes, their combined
 * document span, the classified text pieces and the checking context. The builder creates it and
 * the marker stage reads it back.
 */
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Features.ReSpeller.Daemon;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;
using System;
using System.Collections.Generic;

namespace JetBrains.Rider.Backend.Features.ReSpeller.Daemon
{
  public class RiderGrammarCheckerData : IGrammarCheckerData
  {
    public RiderGrammarCheckerData(
      IReadOnlyCollection<ITreeNode> treeNodes,
      GrammarCheckerTextRange[] ranges,
      CheckingContext context,
      DocumentRange range)
    {
      TreeNodes = treeNodes;
      Range = range;
      Ranges = ranges;
      Context = context;
    }

    public IReadOnlyCollection<ITreeNode> TreeNodes { get; }
    public DocumentRange Range { get; }
    /// <summary>
    /// Each piece's text range is relative to the start of the first tree node, not to the
    /// document. It is null when the piece has no valid document range.
    /// </summary>
    public GrammarCheckerTextRange[] Ranges { get; }
    public CheckingContext Context { get; }
  }
}
