/*
 * Turns a solution project into the pair the worker host needs: a protocol object to send to the
 * worker and an implementation that keeps it updated. The SQL-project check decides the branch.
 * SQL projects get a SqlProject bound to the project's lifetime and wired to the MSBuild listener,
 * the changes applier, document services and the file-system tracker. Every other project gets a
 * lightweight NonSqlProject.
 */
using JetBrains.Annotations;
using JetBrains.Application.FileSystemTracker;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Protocol;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Changes;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.ProjectModel;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.DocumentManagers;
using JetBrains.RdBackend.Common.Features.Documents;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects
{
  [SolutionComponent]
  internal class ProjectsFactory
  {
    private readonly SqlProjectMsBuildListener myMSBuildListener;
    private readonly SqlProjectChangesApplier myChangesApplier;

    [NotNull] private readonly IDocumentHost myDocumentHost;
    [NotNull] private readonly DocumentManager myDocumentManager;
    private readonly IFileSystemTracker myFileSystemTracker;


    public ProjectsFactory([NotNull] SqlProjectMsBuildListener msBuildListener,
                           [NotNull] SqlProjectChangesApplier changesApplier,
                           [NotNull] IDocumentHost documentHost,
                           [NotNull] DocumentManager documentManager,
                           [NotNull] IFileSystemTracker fileSystemTracker)
    {
      myMSBuildListener = msBuildListener;
      myChangesApplier = changesApplier;
      myDocumentHost = documentHost;
      myDocumentManager = documentManager;
      myFileSystemTracker = fileSystemTracker;
    }

    /// <summary>
    /// Both branches key the protocol object by the full path of the project file. The caller gets
    /// back the protocol object and its implementation together and must keep them paired.
    /// </summary>
    public 
      (RdProject protocolProject,
      ISqlProjWorkerProject implementation) 
      CreateProject(Lifetime projectLifetime, [NotNull] IProject project)
    {
      if (!project.IsSqlProject())
        return CreateNonSqlProject(project);
      
      return CreateSqlProject(projectLifetime, project);
    }

    
    /// <summary>
    /// The protocol object is created first and passed into SqlProject, which fills and updates it
    /// for as long as projectLifetime lasts.
    /// </summary>
    private 
      (RdProject protocolProject,
      ISqlProjWorkerProject implementation) 
      CreateSqlProject(Lifetime projectLifetime, [NotNull] IProject project)
    {
      RdSqlProject rdSqlProject = new(project.ProjectFile.Location.FullPath);
      SqlProject sqlProject = new(projectLifetime, project, myDocumentHost, myDocumentManager, rdSqlProject, myMSBuildListener, myChangesApplier, myFileSystemTracker);
      return (rdSqlProject, sqlProject);
    }

    /// <summary>
    /// No lifetime is needed here, because NonSqlProject subscribes to nothing and only reacts when
    /// its ProcessChanges methods are called.
    /// </summary>
    private
      (RdProject protocolProject, ISqlProjWorkerProject implementation)
      CreateNonSqlProject([NotNull] IProject project)
    {
      RdNonSqlProject rdOtherProject = new(project.ProjectFile.Location.FullPath);
      NonSqlProject nonSqlProject = new(project, rdOtherProject);
      return (rdOtherProject, nonSqlProject);
    }
  }
}
