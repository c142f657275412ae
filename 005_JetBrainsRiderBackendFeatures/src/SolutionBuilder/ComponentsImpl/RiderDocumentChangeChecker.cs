/*
 * Plugs a document change checker into the solution whose only override accepts every document
 * change, returning true whatever the change holds. Everything else, including use of the command
 * processor, is left to the base class.
 */
using JetBrains.Application.CommandProcessing;
using JetBrains.DocumentModel;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Features.SolBuilderDuo.Services.ChangingTracking.Inputs;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.ComponentsImpl
{
  [SolutionComponent]
  internal class RiderDocumentChangeChecker : DocumentChangeChecker
  {
    public RiderDocumentChangeChecker(ICommandProcessor commandProcessor) : base(commandProcessor)
    {
    }
    public override bool CanProcessChange(DocumentChange change)
    {
      return true;
    }
  }
}
