/*
 * Builds one SQL project by adding a build session to the backend model and waiting up to three
 * minutes for that session to report completion.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Projects;
using Rider.Sqlproj.Worker.Rd;

namespace Rider.Sqlproj.Worker.Services;

internal class ProjectsBuilder(RdModels models) : IProjectsBuilder
{
    public async Task<RdBuildStatus> BuildProject(Lifetime lifetime, SqlProject project)
    {
        var timeoutTask = Task.Delay(TimeSpan.FromMinutes(3), lifetime);
        // RunContinuationsAsynchronously keeps code awaiting the result from running inside the
        // Completed handler, before that handler removes the session.
        var tcs = new TaskCompletionSource<RdBuildStatus>(TaskCreationOptions.RunContinuationsAsynchronously);

        models.Backend.InvokeOrQueue(() =>
        {
            List<Guid> projects = [project.ProjectGuid];
            RdBuildProjectsSession session = new(projects);
            session.Completed
                .AdviseOnce(lifetime, result =>
                {
                    // Each session is removed from the model as soon as it reports its status.
                    tcs.SetResult(result);
                    models.Backend.Model.BuildProjectsSessions.Remove(session);
                });

            models.Backend.Model.BuildProjectsSessions.Add(session);
        });

        var completedTask = await Task.WhenAny(timeoutTask, tcs.Task);
        // Ending the lifetime cancels the delay task, which also completes it, so cancellation is
        // reported through this same exception.
        if (completedTask == timeoutTask)
        {
            throw new OperationFailedException("Failed to build project in time");
        }

        return tcs.Task.Result;
    }
}
