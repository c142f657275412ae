/*
 * Writes an ArtifactReference item that points at a dacpac path, optionally under an MSBuild
 * condition. One Add overload serves general references and lets the base class turn the location
 * into variables or literal metadata. The other overload serves system databases and writes only
 * literal metadata. Both overloads start with the suppress flag and end in the same private
 * AddReference.
 */
using System.Collections.Generic;
using JetBrains.Diagnostics;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using Rider.Sqlproj.Host.MsBuild.Sqlproj.Locations;

namespace Rider.Sqlproj.Host.MsBuild.Sqlproj.Commands;

public class AddReferenceToArtifactCommand : AddDatabaseReferenceCommand
{
    private readonly MsBuildProjectModelSession _msBuildProjectModelSession;
    private readonly IProjectMark _projectMark;

    public AddReferenceToArtifactCommand(
        IProject project,
        MsBuildProjectModelSession msBuildProjectModelSession,
        MsBuildAddOrUpdateSqlCmdVariableSession variablesSession)
        : base(project, variablesSession)
    {
        _msBuildProjectModelSession = msBuildProjectModelSession;
        _projectMark = project.GetProjectMark().NotNull("project.GetProjectMark()");
    }

    public void Add(
        string pathToArtifact,
        DatabaseReferenceLocation referenceLocation,
        string? condition = null)
    {
        var properties = new List<RdItemMetadata>
        {
            new("SuppressMissingDependenciesErrors", referenceLocation.SuppressMissingDependenciesErrors.ToString())
        };

        // Variables are registered before the item is added, so a duplicate variable stops the
        // command before any item is written.
        AddVariablesAndReferenceProperties(referenceLocation, properties);
        AddReference(pathToArtifact, properties, condition);
    }

    /// <summary>
    /// This overload is for system database dacpacs. It creates no variables and writes only the
    /// suppress flag, the database name as a literal value plus the optional condition.
    /// </summary>
    public void Add(
        string pathToArtifact,
        string databaseName,
        bool suppressMissingDependenciesErrors,
        string? condition = null)
    {
        var properties = new List<RdItemMetadata>
        {
            new("SuppressMissingDependenciesErrors", suppressMissingDependenciesErrors.ToString())
        };

        // A null or empty name adds nothing. For example, "" with false gives a single entry,
        // SuppressMissingDependenciesErrors=False.
        if (!string.IsNullOrEmpty(databaseName))
            properties.Add(new("DatabaseVariableLiteralValue", databaseName));

        AddReference(pathToArtifact, properties, condition);
    }
    
    private void AddReference(string pathToArtifact, List<RdItemMetadata> properties, string? condition = null)
    {
        _msBuildProjectModelSession.AddItem(
            _projectMark,
            "ArtifactReference",
            pathToArtifact, 
            properties,
            condition);
    }
}
