// Stand-in for the vendor platform's DocumentChangeChecker: decides which document changes count as
// changed inputs of the incremental build engine (which is not rebuilt here).
using JetBrains.Application.CommandProcessing;
using JetBrains.DocumentModel;

namespace JetBrains.MelbeTra.Features.SolBuilderDuo.Services.ChangingTracking.Inputs
{
  public abstract class DocumentChangeChecker
  {
    protected DocumentChangeChecker(ICommandProcessor commandProcessor) { CommandProcessor = commandProcessor; }

    protected ICommandProcessor CommandProcessor { get; }

    public abstract bool CanProcessChange(DocumentChange change);
  }
}
