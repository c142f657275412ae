/*
 * Registers two synchronous protocol handlers when the solution component is created. One tells
 * the frontend whether a project-model entity is a unit test project; the other builds a file or
 * folder criterion from a project-model entity, creates and opens a session for it, and returns
 * the session id. Entity ids from the frontend are resolved through the project model view host,
 * which throws for unknown ids.
 */
using System;
using System.Linq;
using JetBrains.Application.Parts;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.Rd.Tasks;
using JetBrains.RdBackend.Common.Features.ProjectModel;
using JetBrains.RdBackend.Common.Features.ProjectModel.View;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.MelbeTra.UnitTestFramework;
using JetBrains.MelbeTra.UnitTestFramework.Criteria;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.Session;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.UnitTesting
{
  [SolutionComponent(InstantiationEx.LegacyDefault)]
  public class RiderUnitTestingProjectModelHost
  {
    private readonly ProjectModelViewHost myProjectModelViewHost;
    private readonly IUnitTestProviderManager myUnitTestProviderManager;
    private readonly IUnitTestSessionRepository mySessionRepository;
    private readonly IUnitTestSessionConductor mySessionConductor;

    public RiderUnitTestingProjectModelHost(ProjectModelViewHost projectModelViewHost,
      IUnitTestProviderManager unitTestProviderManager, IUnitTestSessionRepository sessionRepository, IUnitTestSessionConductor sessionConductor,
      ISolution solution)
    {
      myProjectModelViewHost = projectModelViewHost;
      myUnitTestProviderManager = unitTestProviderManager;
      mySessionRepository = sessionRepository;
      mySessionConductor = sessionConductor;

      var unitTestHost = solution.GetProtocolSolution().GetRdUnitTestHost();
      unitTestHost.IsUnitTestProject.SetSync(IsUnitTestProjectHandler);
      unitTestHost.CreateSession.SetSync(CreateSession);
    }

    /// <summary>
    /// Only project file and folder criteria are handled; any other DTO type throws
    /// ArgumentOutOfRangeException, and a cast throws InvalidCastException if the id resolves to a
    /// different kind of element.
    /// </summary>
    private Guid CreateSession(Lifetime lt, RdUnitTestCriterion criterionDto)
    {
      IUnitTestElementCriterion criterion;
      if (criterionDto is RdProjectFileCriterion fileCriterion)
      {
        criterion = new ProjectFileCriterion(
          (IProjectFile)myProjectModelViewHost.GetItemOrThrow<IProjectModelElement>(fileCriterion.ProjectModelEntityId));
      }
      else if (criterionDto is RdProjectFolderCriterion folderCriterion)
      {
        criterion = new ProjectFolderCriterion(
          (IProjectFolder)myProjectModelViewHost.GetItemOrThrow<IProjectModelElement>(folderCriterion.ProjectModelEntityId));
      }
      else
      {
        throw new ArgumentOutOfRangeException(nameof(criterionDto));
      }

      // The session is created from the criterion, opened, and its id sent back as the handler's
      // result.
      var session = mySessionRepository.CreateSession(criterion, null);
      mySessionConductor.OpenSession(session, true);
      return session.Id;
    }

    /// <summary>
    /// Non-project elements give false; true only when some enabled provider is artifact-based and
    /// supports the project at its current target framework.
    /// </summary>
    private bool IsUnitTestProjectHandler(IsUnitTestProjectRequest request)
    {
      var element = myProjectModelViewHost.GetItemOrThrow<IProjectModelElement>(request.ProjectModelEntityId);
      var project = element as IProject;
      if (project == null)
        return false;

      return myUnitTestProviderManager.GetEnabledProviders().Any(p =>
        p is IDotNetArtifactBasedUnitTestProvider && p.IsSupported(project, project.GetCurrentTargetFrameworkId()));
    }
  }
}
