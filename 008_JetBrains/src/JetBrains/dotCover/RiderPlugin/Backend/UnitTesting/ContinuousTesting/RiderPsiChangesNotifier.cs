/*
 * Each change batch passes its project-file document changes one by one to OnDocumentChanged. That
 * method diffs the document's text against the text last stored for it and fires one PsiChange to
 * the handlers registered through Advice. The stored texts, kept under a lock, are the only shared
 * state.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JetBrains.Application.changes;
using JetBrains.Collections.Viewable;
using JetBrains.DocumentManagers.impl;
using JetBrains.DocumentModel;
using JetBrains.dotCover.Ide.Core.UnitTesting.Model.ContinuousTesting.PsiBasedAffectedTestsDetection;
using JetBrains.dotCover.Workspace.Contract.SourceCodeMapping;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;

namespace JetBrains.dotCover.RiderPlugin.Backend.UnitTesting.ContinuousTesting
{
  /// <summary>
  /// Tells of the lines that each edit of a project file's document changes: those between the
  /// first and the last line where the document's text differs from the text it had before (the
  /// file's text on disk before its first edit).
  /// </summary>
  [SolutionComponent]
  public class RiderPsiChangesNotifier : IPsiChangesNotifier
  {
    private readonly Signal<PsiChange> myChanged = new Signal<PsiChange>();
    private readonly Dictionary<IDocument, string[]> myTexts = new Dictionary<IDocument, string[]>();

    public RiderPsiChangesNotifier(Lifetime lifetime, ChangeManager changeManager)
    {
      changeManager.Changed2.Advise(lifetime, args =>
      {
        foreach (var change in args.ChangeMap.GetChanges<ProjectFileDocumentChange>())
          OnDocumentChanged(change);
      });
    }

    public void Advice(Lifetime lifetime, Action<PsiChange> handler) => myChanged.Advise(lifetime, handler);

    private void OnDocumentChanged(ProjectFileDocumentChange change)
    {
      var path = change.ProjectFile.Location;
      var lines = change.Document.GetText().Split('\n');
      string[] before;
      lock (myTexts)
      {
        // A file that isn't on disk gives no earlier lines, so the whole new text is reported.
        if (!myTexts.TryGetValue(change.Document, out before))
          before = path.ExistsFile ? File.ReadAllText(path.FileAccessPath).Split('\n') : Array.Empty<string>();
        // Stored before diffing, so the next edit is compared with this text.
        myTexts[change.Document] = lines;
      }

      var first = 0;
      while (first < lines.Length && first < before.Length && lines[first] == before[first]) first++;
      if (first == lines.Length && first == before.Length) return;
      var last = lines.Length - 1;
      for (var old = before.Length - 1; last > first && old > first && lines[last] == before[old]; old--) last--;
      myChanged.Fire(new PsiChange(new[] { new SourceCodeInfo(path.FullPath, first + 1, Math.Max(first, last) + 1) }, change.ProjectFile));
    }
  }
}
