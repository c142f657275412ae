/*
 * Adds a reference to a system database either as dacpac artifact items or as a NuGet package,
 * passing this command's sessions on to the artifact and package commands that do the writing.
 * Both paths read the schema provider from the project's sql properties. The artifact path turns
 * it into dacpac paths, and the package path turns it into a package id and version. System
 * database references carry the database name only as a literal, never as a SqlCmd variable.
 */
using System;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Properties.Sqlproj;
using JetBrains.Util;
using Rider.Sqlproj.Host.MsBuild.Sqlproj.Databases;
using Rider.Sqlproj.Host.MsBuild.Sqlproj.Locations;

namespace Rider.Sqlproj.Host.MsBuild.Sqlproj.Commands;

public class AddReferenceToSystemDatabaseCommand : AddDatabaseReferenceCommand
{
     private readonly MsBuildProjectModelSession _msBuildProjectModelSession;

     public AddReferenceToSystemDatabaseCommand(
         IProject project,
         MsBuildProjectModelSession msBuildProjectModelSession,
         MsBuildAddOrUpdateSqlCmdVariableSession variablesSession)
         : base(project, variablesSession)
     {
         _msBuildProjectModelSession = msBuildProjectModelSession;
     }

    public void AddAsArtifact(
        SystemDatabase systemDatabase,
        DifferentDatabaseSameServer referenceLocation)
    {
        // This path is resolved first for both project styles, so a missing .NET Core dacpac path
        // throws before any item is written.
        var dotNetCorePath = GetDotNetCorePath(systemDatabase);

        var command = new AddReferenceToArtifactCommand(Project, _msBuildProjectModelSession, VariablesSession);

        if (Project.IsSdkSqlProject())
        {    
            command.Add(dotNetCorePath,  referenceLocation.DatabaseName, referenceLocation.SuppressMissingDependenciesErrors);
        }
        else
        {
            // Non-SDK projects get two items with opposite NetCoreBuild conditions, so only one of
            // them applies in a given build. The .NET Core path is used when NetCoreBuild is true,
            // and the .NET Framework path otherwise.
            command.Add(dotNetCorePath,  referenceLocation.DatabaseName, referenceLocation.SuppressMissingDependenciesErrors,"'$(NetCoreBuild)' == 'true'");  
            command.Add(GetDotNetFrameworkPath(systemDatabase),  referenceLocation.DatabaseName, referenceLocation.SuppressMissingDependenciesErrors,  "'$(NetCoreBuild)' != 'true'");
        }            
    }

    public void AddAsPackage(
        SystemDatabase systemDatabase,
        DifferentDatabaseSameServer referenceLocation)
    {
        var schemaProvider = Project.ProjectProperties.AsSqlProjectProperties().GetSchemaProvider();
        var (package, version) = systemDatabase.GetPackageAndVersion(schemaProvider);

        var command = new AddNugetPackageReferenceCommand(Project, _msBuildProjectModelSession, VariablesSession);
        // The package command throws for projects that are not SDK-style, so this path succeeds
        // only for SDK-style ones.
        command.AddSystemDatabaseReference(package, version, referenceLocation.DatabaseName, referenceLocation.SuppressMissingDependenciesErrors);
    }
    
    private string GetDotNetCorePath(SystemDatabase systemDatabase) =>
        GetPathToDacpac(systemDatabase, systemDatabase.GetDotNetCorePath);
    
    private string GetDotNetFrameworkPath(SystemDatabase systemDatabase) =>
        GetPathToDacpac(systemDatabase, systemDatabase.GetDotNetFrameworkPath);

    private string GetPathToDacpac(
        SystemDatabase systemDatabase,
        Func<DatabaseSchemaProvider, JetBrains.Util.VirtualFileSystemPath> getDacpacPath)
    {
        var schemaProvider = Project.ProjectProperties.AsSqlProjectProperties().GetSchemaProvider();
        var path = getDacpacPath(schemaProvider);

        // An empty path means no folder name could be derived from the schema provider.
        if (path.IsNullOrEmpty())
        {
            throw new InvalidOperationException($"Could not find path to {systemDatabase} dacpac file");
        }

        return path.FullPath;
    }
}
