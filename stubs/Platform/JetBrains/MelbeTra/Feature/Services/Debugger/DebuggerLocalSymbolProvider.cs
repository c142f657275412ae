// Stand-in for the vendor platform's DebuggerLocalSymbolProvider: the declaration and the uses of a
// local symbol at a range, through the code model, which parses no file here, so it finds none.
using System;
using System.Collections.Generic;
using JetBrains.Application.Progress;
using JetBrains.DocumentModel;
using JetBrains.MelbeTra.Feature.Services.Occurrences;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Debugger
{
  [SolutionComponent]
  public class DebuggerLocalSymbolProvider
  {
    /// <summary>The uses of the local symbol of the name at the range; null when there is no such symbol.</summary>
    public IEnumerable<IOccurrence> FindLocalUsages(IProgressIndicator progress, IPsiSourceFile sourceFile, DocumentRange range, string name) => null;

    /// <summary>The declaration of the local symbol of the name at the range; null when there is none.</summary>
    public Tuple<ITreeNode, IDeclaredElement> FindLocalDeclarationAt(IPsiSourceFile sourceFile, DocumentRange range, string name) => null;
  }
}
