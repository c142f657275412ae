/*
 * Applies a set of file changes to a SQL project. Edited files are reported to the frontend for a
 * file system refresh, and added or deleted files are sent to the backend to update the project
 * model. The backend's answer becomes either a success or a failure carrying its reason.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd.Tasks;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Rider.Sqlproj.Worker.Rd;

namespace Rider.Sqlproj.Worker.Services;

internal class ProjectChangesApplier(RdModels rdModels) : IProjectChangesApplier
{
    public async Task<Result<Unit>> ApplyChanges(Lifetime lifetime,
        Guid projectGuid,
        List<string> addedFiles,
        List<string> deletedFiles,
        List<string> changedFiles)
    {
        // Changed files are refreshed first, whatever the outcome of the model update.
        RefreshFileSystem(changedFiles);
        var apply = await UpdateProjectModel(lifetime, projectGuid, addedFiles, deletedFiles);
        // Any result other than the failed type, including the success value, counts as success.
        if (apply is RdSqlProjectApplyChangesFailed failed)
        {
            return Result.Fail(failed.Reason);
        }

        return Result.Success(Unit.Instance);
    }

    public void RefreshFileSystem(List<string> changedFiles)
    {
        if (changedFiles.Count == 0)
        {
            return;
        }

        var request = new RdRefreshFileSystemRequest([], [], changedFiles);
        rdModels.Frontend.Model.RefreshFileSystem(request);
    }

    private Task<RdSqlProjectApplyChangesResult> UpdateProjectModel(Lifetime lifetime,
        Guid projectGuid,
        List<string> addedFiles,
        List<string> deletedFiles)
    {
        // With nothing added or deleted, a successful result is returned without contacting the
        // backend.
        if (addedFiles.Count == 0 && deletedFiles.Count == 0)
        {
            return Task.FromResult<RdSqlProjectApplyChangesResult>(new RdSqlProjectApplyChangesSucceeded());
        }

        var request = new RdSqlProjectApplyChangesRequest(
            addedFiles,
            deletedFiles,
            projectGuid);

        return rdModels.Backend.Model.ApplyChanges.Start(lifetime, request).AsTask();
    }
}
