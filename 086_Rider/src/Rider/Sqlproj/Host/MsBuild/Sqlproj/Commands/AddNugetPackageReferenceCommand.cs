/*
 * Writes a PackageReference item for a database package into an SDK-style sql project. Both public
 * methods first reject other project styles, then build a metadata list that starts with the
 * version and the suppress flag, and finally hand it to AddReference. The system-database method
 * writes the database name as a literal. The user-database method lets the base class add SqlCmd
 * variables before the item is written.
 */
using System;
using System.Collections.Generic;
using JetBrains.Diagnostics;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using Rider.Sqlproj.Host.MsBuild.Sqlproj.Locations;

namespace Rider.Sqlproj.Host.MsBuild.Sqlproj.Commands;

public class AddNugetPackageReferenceCommand : AddDatabaseReferenceCommand
{
    private readonly MsBuildProjectModelSession _msBuildProjectModelSession;
    private readonly IProjectMark _projectMark;

    public AddNugetPackageReferenceCommand(
        IProject project,
        MsBuildProjectModelSession msBuildProjectModelSession,
        MsBuildAddOrUpdateSqlCmdVariableSession variablesSession)
        : base(project, variablesSession)
    {
        _msBuildProjectModelSession = msBuildProjectModelSession;
        // The mark is fetched once here because AddReference needs it to target this project.
        _projectMark = project.GetProjectMark().NotNull("project.GetProjectMark()");
    }

    public void AddSystemDatabaseReference(string packageId, string version, string databaseName, bool suppressMissingDependenciesErrors)
    {
        ThrowIfNotSdkStyleProject();
        
        // GeneratePathProperty is set only for system database packages, and bool ToString writes
        // True or False.
        var properties = new List<RdItemMetadata>()
        {
            new("Version", version),
            new("GeneratePathProperty", true.ToString()),
            new("DatabaseVariableLiteralValue", databaseName),
            new("SuppressMissingDependenciesErrors", suppressMissingDependenciesErrors.ToString())
        };

        AddReference(packageId, properties);
    }

    public void AddUserDatabaseReference(string packageId, string version, DatabaseReferenceLocation referenceLocation)
    {
        ThrowIfNotSdkStyleProject();
        
        var properties = new List<RdItemMetadata>
        {
            new("Version", version),
            new("SuppressMissingDependenciesErrors", referenceLocation.SuppressMissingDependenciesErrors.ToString())
        };

        // This runs before AddReference, so if a variable already exists, the exception is thrown
        // before any package item is added.
        AddVariablesAndReferenceProperties(referenceLocation,  properties);
        AddReference(packageId, properties);
    }

    private void ThrowIfNotSdkStyleProject()
    {
        if (Project.IsSdkSqlProject() is false)
        {
            throw new InvalidOperationException("Only SDK-style projects support nuget references");
        }
    }

    private void AddReference(
        string packageId,
        List<RdItemMetadata> properties,
        string? condition = null)
    {
        _msBuildProjectModelSession.AddItem(
            _projectMark,
            "PackageReference",
            packageId,
            properties,
            condition);
    }
}
