/*
 * Answers two frontend requests, one for a project-model dump and one for a dump of given
 * documents. Each request is forwarded through the facade to the Roslyn worker's dump model, and
 * the text the worker returns is passed back; when the facade yields null, the fixed not-ready
 * message is returned instead.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Application.Parts;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Model;
using JetBrains.Rider.Roslyn.Host.Presenters.Base;
using JetBrains.Rider.Roslyn.Model;
using JetBrains.Roslyn.Host.Facade;

namespace JetBrains.Rider.Roslyn.Host.Presenters;

[SolutionComponent(Instantiation.DemandAnyThread)]
public class DumpPresenter : BasePresenter
{
  private const string RoslynIsNotReady = "Roslyn is not ready";
  private readonly IRoslynFacade myRoslynFacade;
  
  public DumpPresenter(SolutionModel solutionModel, IRoslynFacade roslynFacade) : base(solutionModel)
  {
    myRoslynFacade = roslynFacade;
    FrontendModel.DumpProjectModel
      .SetAsync(DumpProjectModel);
    FrontendModel.DumpDocuments
      .SetAsync(DumpDocuments);
  }
  
  /// <summary>
  /// The remote call runs under the lifetime lt that the facade supplies; the Unit argument carries
  /// no data.
  /// </summary>
  private async Task<string> DumpProjectModel(Lifetime lifetime, Unit d) =>
    await myRoslynFacade.ScopeModelAsync(lifetime, (lt, model) =>
      model.Dump.Value.DumpProjectModel.Start(lt, Unit.Instance).AsTask()) ?? RoslynIsNotReady;

  private async Task<string> DumpDocuments(Lifetime lifetime, List<string> documents) =>
    await myRoslynFacade.ScopeModelAsync(lifetime, documents,async (lt, model, d) =>
      await model.Dump.Value.DumpDocuments.Start(lt, d).AsTask()) ?? RoslynIsNotReady;
}
