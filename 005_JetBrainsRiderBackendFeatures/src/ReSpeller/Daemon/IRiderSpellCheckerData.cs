/*
 * Rider spell-checker data that adds the checking context, the tree node being checked and the
 * text ranges of its words to the base spell-checker data.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.Source.ElementsProvider;
using JetBrains.MelbeTra.Features.ReSpeller.Daemon;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.ExpectedTypes.Impl;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.ReSpeller.Daemon
{
  public interface IRiderSpellCheckerData : ISpellCheckerData
  {
    CheckingContext Context { get; }
    ITreeNode Node { get; }
    List<RdTextRange> WordsRanges { get; }
  }
}
