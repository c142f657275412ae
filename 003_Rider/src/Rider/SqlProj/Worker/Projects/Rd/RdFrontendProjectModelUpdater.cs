/*
 * Mirrors worker state into the frontend protocol model once the worker has been initialized. Each
 * loaded or unloaded project, and each problem reported by a project's SQL model, is added to the
 * frontend's Projects or Problems collection for as long as its lifetime lasts and is removed when
 * that lifetime ends. Subscriptions are set up inside the backend model's InvokeOrQueue and bound
 * to the backend lifetime, while every change to the frontend model is queued through
 * frontendModel.Queue. Loaded projects also keep their TargetPlatform in step with the project's
 * "DSP" property.
 */
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Model;
using Rider.Sqlproj.Worker.Projects.Rd.Translators;
using Rider.Sqlproj.Worker.Rd;
using Rider.Sqlproj.Worker.Startup;

namespace Rider.Sqlproj.Worker.Projects.Rd;

public class RdFrontendProjectModelUpdater(SqlModelsManager sqlModelsManager, ProjectsStorage projectsStorage) : IWorkerInitializedListener
{
    /// <summary>
    /// Used when a project has no target platform, for example when its "DSP" property is missing.
    /// </summary>
    private const SqlPlatforms DefaultTargetPlatform = SqlPlatforms.Sql170;

    public void WorkerInitialized(RdModels rdModels)
    {
        var backendModel = rdModels.Backend;
        var frontendModel = rdModels.Frontend;
        var backendLifetime = backendModel.Lifetime;
        backendModel.InvokeOrQueue(() =>
        {
            projectsStorage.LoadedProjects.View(backendLifetime, (projectLifetime, _, project) => ListenToProject(projectLifetime, rdModels, project));
            projectsStorage.UnloadedProjects.View(backendLifetime, (projectLifetime, project) => ListenToProject(projectLifetime, rdModels, project));

            sqlModelsManager.SqlModels.View(backendLifetime, (modelLifetime, project, sqlModel) =>
            {
                sqlModel.ViewProblems(modelLifetime, (problemLifetime, problem) =>
                {
                    // The problem is converted once, so the same instance that is added is the one
                    // removed later.
                    var rdProblem = problem.ToRdProblemFrontend(project.ProjectGuid);

                    // Bracket queues the add now and queues the matching remove when the problem's
                    // lifetime terminates.
                    problemLifetime.Bracket(
                        () => frontendModel.Queue(() => { frontendModel.Model.Problems.Add(rdProblem); }),
                        () => frontendModel.Queue(() => { frontendModel.Model.Problems.Remove(rdProblem); })
                    );
                });
            });
        });
    }

    private void ListenToProject(Lifetime projectLifetime, RdModels rdModels, ISqlProject sqlProject)
    {
        var frontendModel = rdModels.Frontend;

        // Any ISqlProject that is neither loaded nor unloaded throws ArgumentOutOfRangeException.
        RdSqlProject rdSqlProject = sqlProject switch
        {
            SqlProject loadedProject => CreateRdLoadedProject(projectLifetime, rdModels, loadedProject),
            UnloadedSqlProject unloadedProject => CreateRdUnloadedProject(unloadedProject),
            _ => throw new ArgumentOutOfRangeException(nameof(sqlProject))
        };

        // The project appears in the frontend only while projectLifetime is alive.
        projectLifetime.Bracket(
            () => frontendModel.Queue(() => frontendModel.Model.Projects.Add(rdSqlProject)),
            () => frontendModel.Queue(() => frontendModel.Model.Projects.Remove(rdSqlProject))
        );
    }

    private RdLoadedSqlProject CreateRdLoadedProject(Lifetime projectLifetime, RdModels rdModels, SqlProject project)
    {
        var rdSqlProject = new RdLoadedSqlProject(
            project.IsSdkBased,
            project.ProjectFilePath.FullPath,
            project.ProjectGuid,
            true
        );

        // The initial value is sent before subscribing, so the frontend has a platform even if
        // "DSP" never changes.
        UpdateTargetPlatform(rdSqlProject, rdModels, project);

        project.ProjectChanged.Advise(projectLifetime, change =>
        {
            // Only changes that touch "DSP" trigger a refresh; other property changes are ignored.
            if (change.Properties.Contains("DSP"))
                UpdateTargetPlatform(rdSqlProject, rdModels, project);
        });

        return rdSqlProject;
    }

    private RdUnloadedSqlProject CreateRdUnloadedProject(UnloadedSqlProject project)
    {
        return new RdUnloadedSqlProject(
            project.ProjectFilePath.FullPath,
            project.ProjectGuid,
            true
        );
    }

    private static void UpdateTargetPlatform(RdLoadedSqlProject rdSqlProject, RdModels rdModels, SqlProject project)
    {
        // Example: a project with no "DSP" property falls back to Sql170, which is then translated
        // to the frontend platform kind.
        var platform = project.GetTargetPlatform() ?? DefaultTargetPlatform;
        rdModels.Frontend.Queue(() =>
        {
            rdSqlProject.TargetPlatform.Set(TargetPlatformTranslator.ToRd(platform));
        });
    }
}
