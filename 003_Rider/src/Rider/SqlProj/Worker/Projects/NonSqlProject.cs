/*
 * Wraps an RdNonSqlProject model as an IProject, answering path and property queries directly from
 * that model.
 */
using System;
using JetBrains.Lifetimes;
using Rider.SqlProj.Worker.Models;

namespace Rider.SqlProj.Worker.Projects
{
    internal class NonSqlProject : IProject
    {
        private readonly Lifetime myProjectLifetime;
        private readonly Guid myProjectGuid;
        private readonly RdNonSqlProject myRdProject;
        
        public NonSqlProject(Lifetime projectLifetime, Guid projectGuid, RdNonSqlProject rdProject)
        {
            myProjectLifetime = projectLifetime;
            myProjectGuid = projectGuid;
            myRdProject = rdProject;
        }

        public string Path => myRdProject.ProjectFilePath;

        /// <summary>
        /// Always reports valid; validity is not tied to any state here.
        /// </summary>
        public bool IsValid() => true;
        
        public string? GetProperty(string name)
        {
            // Returns null for a name the model lacks, instead of letting the indexer fail.
            if (!myRdProject.Properties.ContainsKey(name))
                return null;
            return myRdProject.Properties[name].Value;
        }

        public bool? GetPropertyAsBoolean(string name)
        {
            // A missing property reaches bool.TryParse as null and yields null, as does a value
            // like "yes"; "True" or "false" parse regardless of case.
            if (bool.TryParse(GetProperty(name), out var value))
                return value;
            return null;
        }
    }
}
