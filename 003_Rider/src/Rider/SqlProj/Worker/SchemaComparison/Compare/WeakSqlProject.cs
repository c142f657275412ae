/*
 * Every member looks the project up again through the provider instead of keeping a reference to
 * it. When the lookup returns null, each query falls back to its own answer: not valid, no
 * snapshot, stale, or a "not ready" update failure.
 */
using System;
using Rider.SqlProj.Worker.Models;
using Rider.SqlProj.Worker.Projects;
using Rider.SqlProj.Worker.Resources;

namespace Rider.SqlProj.Worker.SchemaComparison.Compare
{
    /// <summary>
    /// Class to hold Guid instead of reference to SqlProject. Can restore link to the project from guid when necessary.
    /// </summary>
    internal class WeakSqlProject
    {
        private readonly IProjectProvider myProjectProvider;
        private readonly Guid myProjectGuid;
        
        /// <summary>
        /// Each access performs a new lookup, so the project can disappear between two calls.
        /// </summary>
        private ISqlProject? Project => myProjectProvider.GetSqlProject(myProjectGuid);
        
        public WeakSqlProject(IProjectProvider projectProvider, Guid projectGuid)
        {
            myProjectProvider = projectProvider;
            myProjectGuid = projectGuid;
        }

        public bool IsProjectValid()
        {
            return Project?.IsValid() ?? false;
        }
        
        public SqlProjectSnapshot? GetSnapshot()
        {
            return Project?.GetSnapshot();
        }

        public bool IsSnapshotStale(SqlProjectSnapshot snapshot)
        {
            return Project?.IsSnapshotStale(snapshot) ?? true;
        }

        public RdSqlProjectUpdateResult ApplyChanges(RdSqlProjectChanges changes)
        {
            // The lookup result is captured once, so the null check and ApplyChanges act on the
            // same project instance.
            var project = Project;
            if (project != null)
                return project.ApplyChanges(changes).Result;
            return new RdSqlProjectUpdateFailure(Strings.SqlProj_ProjectIsNotReady);
        }
    }
}
