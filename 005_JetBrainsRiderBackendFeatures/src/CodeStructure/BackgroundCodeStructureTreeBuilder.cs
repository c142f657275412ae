/*
 * Builds the code structure tree for one source file as an interruptible read activity and hands
 * the result to subscribers of a signal. Work runs three stages in a fixed order: the basic tree
 * from the tree model, the goto tree from the popup menu items, and an extended tree that merges
 * both through the language provider. Interruption is checked after each stage. myResult is
 * replaced only after all three stages succeed, and Finish fires whatever myResult then holds on
 * the merge signal.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Application;
using JetBrains.Application.Threading;
using JetBrains.Application.UI.Controls.JetPopupMenu.Detail;
using JetBrains.Application.UI.TreeModels;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.Rider.Backend.Features.Goto;
using JetBrains.Rider.Backend.Platform.Icons;
using JetBrains.Rider.Model;
using JetBrains.Util;
using JetBrains.Util.Collections;
using JetBrains.Util.Logging;

namespace JetBrains.Rider.Backend.Features.CodeStructure
{
  internal class BackgroundCodeStructureTreeBuilder : InterruptableReadActivity
  {
    [NotNull] private readonly TreeModel myBasicTreeModel;
    [NotNull] private readonly IList<JetPopupMenuItem> myGotoTreeItems;
    private readonly RdDocumentId myID;
    [NotNull] private readonly IExtendedFileStructureLanguage myLanguageSupportProvider;
    [NotNull] private readonly IPsiSourceFile myFile;

    [NotNull] private readonly RiderGotoClassMemberController myGoToController;
    [NotNull] private readonly IconHost myIconHost;
    [NotNull] private readonly Signal<RiderCodeStructureBuildContext> myMergeFinished;
    /// <summary>
    /// Starts as an empty context and is replaced only by SetResultFrom, so a canceled or
    /// unfinished build leaves it empty.
    /// </summary>
    [NotNull] private RiderCodeStructureBuildContext myResult = new RiderCodeStructureBuildContext();

    [NotNull] private readonly ILogger myLogger = Logger.GetLogger<BackgroundCodeStructureTreeBuilder>();

    public BackgroundCodeStructureTreeBuilder(
      Lifetime lifetime, [NotNull] IShellLocks shellLocks,
      [NotNull] IconHost iconHost,
      [NotNull] RiderGotoClassMemberController goToController,
      [NotNull] Signal<RiderCodeStructureBuildContext> mergeFinished,
      [NotNull] TreeModel basicTreeModel, [NotNull] IPsiSourceFile file, [NotNull] IList<JetPopupMenuItem> gotoTreeItems, RdDocumentId id,
      [NotNull] IExtendedFileStructureLanguage languageSupportProvider)
      : base(lifetime, shellLocks)
    {
      myIconHost = iconHost;
      myGoToController = goToController;
      myMergeFinished = mergeFinished;
      myBasicTreeModel = basicTreeModel;
      myFile = file;
      myGotoTreeItems = gotoTreeItems;
      myID = id;
      myLanguageSupportProvider = languageSupportProvider;
    }

    protected override string ThreadName => "BackgroundCodeStructureTreeBuilder";

    protected override void Start()
    {
    }

    protected override void Work()
    {
      // The compilation context cookie for the file's resolve context is held for the whole build,
      // and the using block disposes it on every exit, cancellation included.
      using(CompilationContextCookie.GetOrCreate(myFile.ResolveContext))
      {
        try
        {
          var basicTreeBuilder = new BasicTreeBuilder(myBasicTreeModel, myFile, myIconHost);
          var basicNodes = basicTreeBuilder.Build();
          // Checking between stages lets a canceled build stop before the next stage starts,
          // instead of running it on stale input.
          Interruption.Current.CheckAndThrow();

          var gotoTreeBuilder = new GotoTreeBuilder(myIconHost, myGotoTreeItems, myGoToController);
          var gotoNodes = gotoTreeBuilder.Build();
          Interruption.Current.CheckAndThrow();

          // The extended stage needs the outputs of both earlier stages, so it has to run last.
          var extendedTreeBuilder = new ExtendedTreeBuilder(basicNodes, gotoNodes, myLanguageSupportProvider);
          var extendedTreeBuildContext = extendedTreeBuilder.Build();
          Interruption.Current.CheckAndThrow();

          SetResultFrom(extendedTreeBuildContext);
        }
        catch(OperationCanceledException)
        {
          // Cancellation is logged at trace level and not rethrown, so myResult keeps its earlier
          // value.
          myLogger.Trace("File structure tree building was canceled");
        }
      }
    }


    private void SetResultFrom([NotNull] ExtendedTreeCodeStructureBuildContext extendedTreeBuildContext)
    {
      // Pairs the merged nodes with this builder's document id to form the tree view that is sent
      // on.
      var treeView = new CodeStructureTreeNodesList(
        myID, extendedTreeBuildContext.Nodes
      );

      myResult = new RiderCodeStructureBuildContext(
        treeView,
        extendedTreeBuildContext.NavigationElements
      );
    }

    protected override void Finish()
    {
      // Fires either the fully built context or the initial empty one, depending on whether
      // SetResultFrom was reached.
      myMergeFinished.Fire(myResult);
    }
  }
}
