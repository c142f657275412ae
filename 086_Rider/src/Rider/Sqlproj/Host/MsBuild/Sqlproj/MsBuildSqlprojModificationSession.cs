/*
 * Front end for editing one SQL project. Each reference method builds a fresh command for its kind
 * of reference (another project, an artifact file, a NuGet package or a system database) and runs
 * it. The variable methods forward to a single variables session. That session is created once in
 * the constructor and passed to every command, so SQLCMD variable ids generated by commands and by
 * direct calls in the same modification session come from one counter.
 */
using System;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Model2.Assemblies.Interfaces;
using JetBrains.Util;
using Rider.Sqlproj.Host.MsBuild.Sqlproj.Commands;
using Rider.Sqlproj.Host.MsBuild.Sqlproj.Databases;
using Rider.Sqlproj.Host.MsBuild.Sqlproj.Locations;
using Version = System.Version;

namespace Rider.Sqlproj.Host.MsBuild.Sqlproj;

/// <summary>
/// Session used to modify an existing SQL Project (.sqlproj).
/// You can add SQL Project references and SQLCMD variables to the project.
/// </summary>
public class MsBuildSqlprojModificationSession
{
    private IProject myProject;
    private MsBuildProjectModelSession myMsBuildSession;
    private readonly MsBuildAddOrUpdateSqlCmdVariableSession _variablesSession;

    public MsBuildSqlprojModificationSession(IProject project, MsBuildProjectModelSession msBuildSession)
    {
        myProject = project;
        myMsBuildSession = msBuildSession;
        // With an empty metadata list, variables added here carry only Value and, when given,
        // DefaultValue metadata.
        _variablesSession = new MsBuildAddOrUpdateSqlCmdVariableSession(myProject, EmptyList<RdItemMetadata>.Instance, myMsBuildSession);
    }

    public void AddDatabaseProjectReference(IProject referencedProject, DatabaseReferenceLocation referenceLocation)
    {
        var command = new AddReferenceToDatabaseProjectCommand(myProject, myMsBuildSession, _variablesSession);
        command.Add(referencedProject, referenceLocation);
    }

    public void AddArtifactReference(string pathToArtifact, DatabaseReferenceLocation referenceLocation)
    {
        var command = new AddReferenceToArtifactCommand(myProject, myMsBuildSession, _variablesSession);
        command.Add(pathToArtifact, referenceLocation, null);
    }

    public void AddReferenceToUserDatabaseAsPackage(string packageId, string? version, DatabaseReferenceLocation referenceLocation)
    {
        var command = new AddNugetPackageReferenceCommand(myProject, myMsBuildSession, _variablesSession);
        command.AddUserDatabaseReference(packageId, version, referenceLocation);
    }

    /// <summary>
    /// System database references accept only a same-server, different-database location, since
    /// both AddAsArtifact and AddAsPackage take DifferentDatabaseSameServer.
    /// </summary>
    public void AddReferenceToSystemDatabaseAsArtifact(SystemDatabase systemDatabase, DifferentDatabaseSameServer referenceLocation)
    {
        var command = new AddReferenceToSystemDatabaseCommand(myProject, myMsBuildSession, _variablesSession);
        command.AddAsArtifact(systemDatabase, referenceLocation);
    }

    public void AddReferenceToSystemDatabaseAsPackage(SystemDatabase systemDatabase,
        DifferentDatabaseSameServer referenceLocation)
    {
        var command = new AddReferenceToSystemDatabaseCommand(myProject, myMsBuildSession, _variablesSession);
        command.AddAsPackage(systemDatabase, referenceLocation);
    }

    public void AddSqlCmdVariable(string name, string defaultValue, string condition = null!)
    {
        _variablesSession.AddSqlCmdVariable(name, defaultValue, condition);
    }

    public void EditSqlCmdVariable(string oldName, string newName, string newDefaultValue)
    {
        _variablesSession.EditSqlCmdVariable(oldName, newName, newDefaultValue);
    }
}
