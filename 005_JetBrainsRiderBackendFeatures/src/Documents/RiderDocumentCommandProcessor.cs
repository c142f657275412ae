/*
 * Registers undo/redo handlers through the base processor as usual, then runs each handler's Do
 * straight away.
 */
using JetBrains.Annotations;
using JetBrains.Application.CommandProcessing;
using JetBrains.Application.Progress;
using JetBrains.DocumentModel;
using JetBrains.DocumentModel.CommandProcessing;
using JetBrains.ProjectModel;
using JetBrains.Util;

using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.Threading;

namespace JetBrains.Rider.Backend.Features.Documents
{
  /// <summary>
  /// Document command processor for Rider.
  /// </summary>
  [SolutionComponent]
  public class RiderDocumentCommandProcessor : DocumentCommandProcessor
  {
    public RiderDocumentCommandProcessor([NotNull] ICommandProcessor commandProcessor) : base(commandProcessor)
    {
    }

    public override void AddUndoRedoHandlers(IDocument document, IEnumerable<IUndoRedoHandler> handlers)
    {
      // The sequence is materialized once so the base class and the loop see the same handler
      // instances, even if the source is lazy and would build new objects each time it is
      // enumerated.
      var list = handlers.ToList();
      base.AddUndoRedoHandlers(document, list);
      foreach (var handler in list)
        handler.Do();
    }
  }
}
