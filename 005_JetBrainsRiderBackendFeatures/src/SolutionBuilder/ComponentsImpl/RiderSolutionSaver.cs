/*
 * Saves the solution through the protocol's document operation model. Save starts its
 * SaveAllEditorsAfterBackendSync call with the given lifetime and the argument true, and returns
 * that call as a task. The model is looked up once, in the constructor, and reused by every save.
 */
using System.Threading.Tasks;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Features.SolutionBuilders.Prototype.Services.Execution.Stubs;
using JetBrains.Rider.Model;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rd.Tasks;
using JetBrains.Util;


namespace JetBrains.Rider.Backend.Features.SolutionBuilder.ComponentsImpl
{
  [SolutionComponent]
  public class RiderSolutionSaver : SolutionSaverStub
  {
    private readonly RiderProjectDocumentOperationModel myDocumentsOperationModel;
    public RiderSolutionSaver(ISolution solution, ILogger logger)
    {
        myDocumentsOperationModel = solution.GetProtocolSolution().GetRiderProjectDocumentOperationModel();
    }

    public override Task Save(Lifetime lifetime)
    {
        return myDocumentsOperationModel.SaveAllEditorsAfterBackendSync.Start(lifetime, true).AsTask();
    }
  }
}
