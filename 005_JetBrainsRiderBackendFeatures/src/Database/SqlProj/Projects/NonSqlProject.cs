/*
 * Stands in on the worker protocol for a project that is not a SQL project. It reports no problems
 * and ignores worker project info. On construction and on each project-model change it copies the
 * project's output path and target framework into the protocol object's property map.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Extensions;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.Problems;
using JetBrains.Rider.Backend.Features.Database.SqlProj.Projects.ProjectModel;
using JetBrains.Rider.Model.BackendToSqlProjWorkerModel;
using JetBrains.Util;
using JetBrains.Util.Dotnet.TargetFrameworkIds;


namespace JetBrains.Rider.Backend.Features.Database.SqlProj.Projects
{
  internal class NonSqlProject : ISqlProjWorkerProject
  {
    private readonly IProject myProject;

    private readonly RdNonSqlProject myRdOtherProject;

    public NonSqlProject([NotNull] IProject project,
                         [NotNull] RdNonSqlProject rdOtherProject)
    {
      myProject = project;
      myRdOtherProject = rdOtherProject;
      // Fills the properties right away, so the protocol object carries them before any change
      // arrives.
      SyncProperties();
    }

    public void ListenToProblemsChanges(Lifetime lifetime, Action<SqlProjFileProblem> handler)
    {
    }

    public IReadOnlyCollection<SqlProjFileProblem> GetProblems(VirtualFileSystemPath path)
    {
      return Array.Empty<SqlProjFileProblem>();
    }

    /// <summary>
    /// Any project-model change triggers a full re-read of both properties, whatever the change
    /// was.
    /// </summary>
    public void ProcessChanges(ProjectModelChange change)
    {
      SyncProperties();
    }
    
    public void ProcessChanges(SqlProjInfo sqlProjInfo)
    {
    }

    /// <summary>
    /// Uses whichever target framework GetRandomTargetFrameworkId returns, so a multi-targeted
    /// project reports only one framework's configuration. If no configuration exists for it, the
    /// previously published values stay as they are.
    /// </summary>
    private void SyncProperties()
    {
      var targetFramework = myProject.GetRandomTargetFrameworkId();
      var configuration = myProject.ProjectProperties.TryGetConfiguration<IProjectConfiguration>(targetFramework);
      if (configuration != null)
        FillProperties(configuration);
    }

    private void FillProperties([NotNull] IProjectConfiguration configuration)
    {
      // The property lookup ignores case, and the default is null, so a missing TargetPath is
      // still published, with a null value.
      var targetPath =
        configuration.GetIgnoreCaseProperties().GetReadOnlyValueSafe("TargetPath", null);

      // Indexing by key replaces any earlier entry of the same name, so repeated syncs update the
      // map instead of adding to it.
      myRdOtherProject.Properties["TargetPath"] = new RdSqlProjectProperty("TargetPath", targetPath);

      var targetFramework = configuration.TargetFrameworkId.UniqueString;
      myRdOtherProject.Properties["TargetFramework"] = new RdSqlProjectProperty("TargetFramework", targetFramework);
    }
  }
}
