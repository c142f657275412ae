/*
 * Connects a spell-check undo/redo handler to the protocol model. For a node whose document is a
 * RiderDocument, it creates an RdAddWordUndoRedoHandler keyed by that document's full path. It
 * forwards the handler's Undo and Redo signals to the given handler and adds it to the model's
 * AddWordUndoRedoHandlers. When the Rd handler reports that it has expired, the nested lifetime is
 * terminated, which ends both subscriptions, and the handler is removed from the collection.
 */
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.SolutionHost;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.Features.ReSpeller.Bulbs;
using JetBrains.MelbeTra.Psi.Tree;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.ReSpeller
{
  [SolutionComponent]
  public class RiderAddWordUndoRedoHandlerRegisterer: AddWordUndoRedoHandlerRegistererStub
  {
    private readonly Lifetime myLifetime;
    private readonly SpellCheckerModel mySpellCheckerModel;

    public RiderAddWordUndoRedoHandlerRegisterer(ISolution solution, Lifetime lifetime)
    {
      myLifetime = lifetime;
      mySpellCheckerModel = solution.GetProtocolSolution().GetSpellCheckerModel();
    }

    public override void RegisterHandler(ISpellCheckingSettingsUndoRedoHandler handler, ITreeNode contextNode)
    {
      // The lifetime is nested under the component's lifetime, so the Expired, Undo and Redo
      // subscriptions end either when this entry expires or when the component's lifetime ends.
      var nestedLifetime = Lifetime.Define(myLifetime);
      var nestedLifetimeValue = nestedLifetime.Lifetime;
      // A node with no source file, or whose document is not a RiderDocument, gets no handler.
      if (!(contextNode.GetSourceFile()?.Document is RiderDocument riderDocument))
        return;
      var undoRedoHandler = new RdAddWordUndoRedoHandler(riderDocument.FullPath);
      undoRedoHandler.Expired.WhenTrue(nestedLifetimeValue, expired =>
      {
        nestedLifetime.Terminate();
        mySpellCheckerModel.AddWordUndoRedoHandlers.Remove(undoRedoHandler);
      });
      undoRedoHandler.Undo.Advise(nestedLifetimeValue, _ => handler.Undo());
      undoRedoHandler.Redo.Advise(nestedLifetimeValue, _ => handler.Redo());
      mySpellCheckerModel.AddWordUndoRedoHandlers.Add(undoRedoHandler);
    }
  }
}
