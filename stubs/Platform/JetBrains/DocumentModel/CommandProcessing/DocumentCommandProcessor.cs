// Stand-in for the vendor platform's DocumentCommandProcessor: records the undoable changes made
// to documents with the command processor.
using System.Collections.Generic;
using JetBrains.Util;
using JetBrains.Application.CommandProcessing;

namespace JetBrains.DocumentModel.CommandProcessing
{
  public class DocumentCommandProcessor
  {
    private readonly ICommandProcessor myCommandProcessor;

    public DocumentCommandProcessor(ICommandProcessor commandProcessor) { myCommandProcessor = commandProcessor; }

    public virtual void AddUndoRedoHandlers(IDocument document, IEnumerable<IUndoRedoHandler> handlers)
    {
      foreach (var handler in handlers) myCommandProcessor.AddUndoRedoHandler(handler);
    }
  }
}
