/*
 * Keeps known projects in a viewable map keyed by project GUID, and does each add, remove and
 * lookup through its methods under one shared lock.
 */
using System;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Util;

namespace Rider.SqlProj.Worker.Projects
{
    internal class ProjectsStorage : IProjectProvider
    {
        public ViewableMap<Guid, IProject> Projects { get; } = new();
        
        private readonly object myLock = new();
        
        public void AddProject(Guid projectGuid, IProject project)
        {
            lock (myLock)
            {
                Projects.Add(projectGuid, project);
            }
        }

        public void RemoveProject(Guid projectGuid)
        {
            lock (myLock)
            {
                Projects.Remove(projectGuid);
            }
        }

        public IProject? GetProject(Guid projectGuid)
        {
            lock (myLock)
            {
                // The key check and the read happen under the same lock, so a concurrent
                // RemoveProject call cannot drop the entry between them. An absent GUID gives
                // null.
                return Projects.ContainsKey(projectGuid) ? Projects[projectGuid] : null;
            }
        }

        public ISqlProject? GetSqlProject(Guid projectGuid)
        {
            // Returns null both when no project has this GUID and when the stored project is not
            // an ISqlProject.
            return GetProject(projectGuid) as ISqlProject;
        }
    }
}
