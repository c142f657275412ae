/*
 * Adds a reference from this sql project to another database project. Add builds metadata that
 * marks the reference Private and carries the suppress flag. It then lets the base class add any
 * SqlCmd variables for the location, and passes the list to MsBuildAddOrUpdateReference, which
 * writes the reference through the shared model session.
 */
using System.Collections.Generic;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost.MsBuild.Actions;
using Rider.Sqlproj.Host.MsBuild.Sqlproj.Locations;

namespace Rider.Sqlproj.Host.MsBuild.Sqlproj.Commands;

public class AddReferenceToDatabaseProjectCommand : AddDatabaseReferenceCommand
{
    private readonly MsBuildProjectModelSession _msBuildProjectModelSession;

    public AddReferenceToDatabaseProjectCommand(
        IProject project,
        MsBuildProjectModelSession msBuildProjectModelSession,
        MsBuildAddOrUpdateSqlCmdVariableSession variablesSession)
        : base(project, variablesSession)
    {
        _msBuildProjectModelSession = msBuildProjectModelSession;
    }

    public void Add(IProject referencedProject, DatabaseReferenceLocation referenceLocation)
    {
        var properties = new List<RdItemMetadata>
        {
            new("Private", "True"),
            new("SuppressMissingDependenciesErrors", referenceLocation.SuppressMissingDependenciesErrors.ToString())
        };

        AddVariablesAndReferenceProperties(referenceLocation, properties);
        AddReference(referencedProject, properties);
    }

    private void AddReference(IProject referencedProject, List<RdItemMetadata> properties)
    {
        // A new helper is built on each call from this project's solution, so the command holds no
        // reference state between calls.
        new MsBuildAddOrUpdateReference(Project.GetSolution(), Project, properties, _msBuildProjectModelSession).AddProjectReference(referencedProject);
    }
}
