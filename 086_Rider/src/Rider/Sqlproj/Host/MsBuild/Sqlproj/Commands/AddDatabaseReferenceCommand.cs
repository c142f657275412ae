/*
 * Turns a database reference location into MSBuild item metadata and SqlCmd variables for the
 * reference commands that derive from it. Each subclass builds a metadata list, passes it with the
 * location to AddVariablesAndReferenceProperties, and then writes its own item, so variables reach
 * the shared session before the item exists. A location naming a variable adds that variable with
 * the database or server name as its default, and the metadata points at the variable; without a
 * variable the database name is written as a literal value.
 */
using System;
using System.Collections.Generic;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.ProjectModel;
using Rider.Sqlproj.Host.MsBuild.Sqlproj.Locations;

namespace Rider.Sqlproj.Host.MsBuild.Sqlproj.Commands;

public abstract class AddDatabaseReferenceCommand
{
    protected readonly IProject Project;
    protected readonly MsBuildAddOrUpdateSqlCmdVariableSession VariablesSession;

    protected AddDatabaseReferenceCommand(
        IProject project,
        MsBuildAddOrUpdateSqlCmdVariableSession variablesSession)
    {
        Project = project;
        VariablesSession = variablesSession;
    }

    protected void AddVariablesAndReferenceProperties(
        DatabaseReferenceLocation referenceLocation,
        List<RdItemMetadata> properties)
    {
        // Any other location, such as SameDatabaseSameServer, matches no case and leaves the list
        // unchanged.
        switch (referenceLocation)
        {
            case DifferentDatabaseSameServer differentDatabase:
                ProcessDatabasePropertiesAndVariables(differentDatabase.DatabaseName, differentDatabase.DatabaseVariable, properties);
                break;
            case DifferentDatabaseDifferentServer referenceToOtherServerAndDatabase:
                ProcessDatabasePropertiesAndVariables(referenceToOtherServerAndDatabase.DatabaseName, referenceToOtherServerAndDatabase.DatabaseVariable, properties);
                ProcessServerPropertiesAndVariables(referenceToOtherServerAndDatabase.ServerName, referenceToOtherServerAndDatabase.ServerVariable, properties);
                break;
        }
    }

    private void AddVariable(string name, string defaultValue)
    {
        VariablesSession.AddSqlCmdVariable(name, defaultValue);
    }

    /// <summary>
    /// Called before each add, so a name that already exists is never added a second time; the
    /// command throws instead.
    /// </summary>
    private void ThrowIfVariableExists(string name)
    {
        if (VariablesSession.HasSqlCmdVariable(name))
        {
            throw new InvalidOperationException($"SqlCmd variable {name} already exists");
        }
    }

    private void ProcessDatabasePropertiesAndVariables(string databaseName, string? variableName, List<RdItemMetadata> properties)
    {
        // Example: database Sales with no variable gives DatabaseVariableLiteralValue=Sales; with
        // variable SalesDb it adds SalesDb defaulting to Sales and gives
        // DatabaseSqlCmdVariable=SalesDb.
        if (variableName is null)
        {
            properties.Add(new RdItemMetadata("DatabaseVariableLiteralValue", databaseName));
            return;  
        }
        
        ThrowIfVariableExists(variableName);
        AddVariable(variableName, databaseName);
            
        properties.Add(new RdItemMetadata("DatabaseSqlCmdVariable", variableName));
    }

    /// <summary>
    /// Unlike the database case, a server always gets a variable and no literal server value is
    /// written.
    /// </summary>
    private void ProcessServerPropertiesAndVariables(string serverName, string variableName, List<RdItemMetadata> properties)
    {
        ThrowIfVariableExists(variableName);
        AddVariable(variableName, serverName);
            
        properties.Add(new RdItemMetadata("ServerSqlCmdVariable", variableName));
    }
}
