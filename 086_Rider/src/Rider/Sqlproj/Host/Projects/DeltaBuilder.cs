/*
 * Collects pending file, property and SQLCMD variable changes in separate lists and packs them
 * into one RdSqlProjectChanges for the worker. Callers create a builder, record changes in any
 * order, then call Build once.
 */
using System.Collections.Generic;
using JetBrains.Rider.Sqlproj.Worker.Backend.Generated;

namespace Rider.Sqlproj.Host.Projects;

internal class DeltaBuilder
{
    private readonly List<RdSqlProjectFile> _filesToCreate = new List<RdSqlProjectFile>();
    private readonly List<string> _filesToRemove = new List<string>();
    private readonly List<RdSqlProjectProperty> _propertiesToSet = new List<RdSqlProjectProperty>();
    private readonly List<RdSqlCmdVariable> _variablesToCreate = new List<RdSqlCmdVariable>();
    private readonly List<string> _variablesToRemove = new List<string>();

    public void CreateFile(RdSqlProjectFile file)
    {
        _filesToCreate.Add(file);
    }

    public void RemoveFile(string path)
    {
        _filesToRemove.Add(path);
    }

    public void SetProperty(RdSqlProjectProperty property)
    {
        _propertiesToSet.Add(property);
    }

    public void CreateVariable(RdSqlCmdVariable variable)
    {
        _variablesToCreate.Add(variable);
    }

    public void RemoveVariable(string name)
    {
        _variablesToRemove.Add(name);
    }

    /// <summary>
    /// Files and variables are grouped into their own change objects, while properties go in as a
    /// plain list. Nothing is deduplicated, so a path both removed and added in one batch appears
    /// in both file lists.
    /// </summary>
    public RdSqlProjectChanges Build()
    {
        return new RdSqlProjectChanges(
            new RdSqlProjectFilesChanges(_filesToCreate, _filesToRemove),
            _propertiesToSet,
            new RdSqlProjectVariablesChanges(_variablesToCreate, _variablesToRemove)
        );
    }
}
