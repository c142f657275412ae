// Stand-in for the vendor platform's CodeStructureBrowser: follows the focused editor and, asked to,
// builds the structure of its file as a tree model (CodeStructureProvider's structure, with an item
// for each declaration) and tells it on OnActiveTreeModelChange.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.changes;
using JetBrains.Application.Settings;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.DocumentManagers;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Feature.Services.CodeStructure;
using JetBrains.MelbeTra.Feature.Services.Navigation;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Files;
using JetBrains.MelbeTra.Psi.PerformanceThreshold;
using JetBrains.ProjectModel;
using JetBrains.TextControl;
using JetBrains.TextControl.CodeWithMe;
using JetBrains.Util;

namespace JetBrains.MelbeTra.Features.Inspections.CodeStructure
{
  public abstract class CodeStructureBrowser
  {
    protected CodeStructureBrowser(Lifetime lifetime, ISolution solution, ITextControlManager textControlManager,
      ChangeManager changeManager, IShellLocks locks, AsyncCommitService commitService, DocumentManager documentManager,
      IPsiFiles psiFiles, ISettingsStore settingsStore, NavigationManager navigationManager, PerformanceThresholds thresholds)
    {
      Solution = solution;
      TextControlManager = textControlManager;
      Locks = locks;
    }

    public ISolution Solution { get; }
    public ITextControlManager TextControlManager { get; }
    public IShellLocks Locks { get; }

    /// <summary>The tree model of the file's structure, with the file, each time one is built.</summary>
    public ISignal<Pair<TreeModel, IPsiSourceFile>> OnActiveTreeModelChange { get; } = new Signal<Pair<TreeModel, IPsiSourceFile>>();

    /// <summary>Follows the focused editor while the lifetime lasts: each editor focused is told to OnTextControlChanged.</summary>
    protected void SubscribeForDocumentModelChanges(Lifetime lifetime, IShellLocks locks, bool initial)
    {
      TextControlManager.LastFocusedTextControlPerClient.View(lifetime, (valueLifetime, _, textControl) =>
        OnTextControlChanged(locks, textControl, valueLifetime));
    }

    protected virtual void OnTextControlChanged(IShellLocks locks, ITextControl value, Lifetime valueLifetime)
    {
      locks.ExecuteOrQueueReadLock(valueLifetime, "CodeStructureBrowser.OnTextControlChanged", () => BeforeCommit()?.Invoke());
    }

    protected virtual void OnShowPreprocessorDirectivesChange(PropertyChangedEventArgs<bool> propertyChangedEventArgs)
    {
      BeforeCommit()?.Invoke();
    }

    /// <summary>The building of the focused file's structure; null without a focused file.</summary>
    public virtual Action BeforeCommit()
    {
      var sourceFile = TextControlManager.LastFocusedTextControlPerClient.ForCurrentClient()?.TryGetSourceFiles(Solution).FirstOrDefault();
      if (sourceFile == null) return null;
      return () => OnActiveTreeModelChange.Fire(Pair.Of<TreeModel, IPsiSourceFile>(new StructureTreeModel(sourceFile), sourceFile));
    }

    /// <summary>A change of the solution's documents: nothing to do beyond what a derived browser does.</summary>
    public virtual object Execute(IChangeMap changeMap) => null;

    private sealed class StructureTreeModel : TreeModel
    {
      private readonly CodeStructureRootElement myRoot;

      public StructureTreeModel(IPsiSourceFile sourceFile)
      {
        myRoot = CodeStructureProvider.GetCodeStructureRoot(sourceFile, CodeStructureOptions.Default);
        Update();
      }

      protected override IEnumerable<object> GetRootValues() => myRoot?.Children ?? Enumerable.Empty<object>();
      protected override IEnumerable<object> GetChildValues(object value) => ((CodeStructureElement)value).Children;
    }
  }
}
