/*
 * Manages SqlCmdVariable items in one MSBuild project through a project-model session: it adds
 * items with a generated Value, renames or updates existing ones, and checks whether a name
 * exists. All three operations read items through GetSqlCmdVariables, which queries the
 * SqlCmdVariable item type with metadata filled in. The nested generator scans those items once,
 * at construction, for the highest SqlCmdVar__N value, then hands out N+1, N+2 and so on, so
 * successive adds in one session never re-read the project. Caller-supplied metadata is placed
 * first on every added or updated item.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using JetBrains.Diagnostics;
using JetBrains.Platform.MsBuildHost.Models;
using JetBrains.Platform.MsBuildHost.ProjectModel;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.ProjectsHost;
using JetBrains.Util;

namespace Rider.Sqlproj.Host.MsBuild.Sqlproj;

/// <summary>
/// Adds a new item to project file and sets its Value metadata with a unique SQLCMD variable name. If DefaultValue is provided, adds it as metadata as well.
/// If you update the existing item, you need to provide its value to prevent changing the variable. 
/// </summary>
public class MsBuildAddOrUpdateSqlCmdVariableSession
{
    private readonly IReadOnlyCollection<RdItemMetadata> _requestedMetadata;
    private readonly MsBuildProjectModelSession _session;
    private readonly IProjectMark _projectMark;
    private readonly SqlCmdVariableValueGenerator _valueGenerator;

    public MsBuildAddOrUpdateSqlCmdVariableSession(IProject project, IReadOnlyCollection<RdItemMetadata> requestedMetadata, MsBuildProjectModelSession session)
    {
        _requestedMetadata = requestedMetadata;
        _session = session;
        _projectMark = Assertion.NotNull(project.GetProjectMark(), "project.GetProjectMark()");
        // Must stay after _session and _projectMark are assigned, because the generator's
        // constructor calls GetSqlCmdVariables, which uses both.
        _valueGenerator = new SqlCmdVariableValueGenerator(this);
    }

    public void AddSqlCmdVariable(string name, string defaultValue, string condition = null!)
    {
        var sqlCmdVariableValue = _valueGenerator.Generate();

        // Value is always a freshly generated name, so an added item never takes an existing
        // variable's value; DefaultValue is written only when it is non-empty.
        var metadata = new List<RdItemMetadata>(_requestedMetadata) { new("Value", sqlCmdVariableValue, IsList: false) };
        if (!defaultValue.IsNullOrEmpty())
        {
            metadata.Add(new RdItemMetadata("DefaultValue", defaultValue, IsList: false));
        }

        MsBuildProjectModelOperations.AddItem(_session, _projectMark, "SqlCmdVariable", name,
            metadata, condition, null, null, null);
    }

    public void EditSqlCmdVariable(string oldName, string newName, string defaultValue)
    {
        // Every item whose evaluated Include equals oldName is updated; if none match, the method
        // does nothing.
        var sqlCmdVariable = GetSqlCmdVariables().Where(x => x.EvaluatedInclude == oldName);

        foreach (var variable in sqlCmdVariable)
        {
            // The existing Value metadata is carried over rather than regenerated, so the generated
            // variable value is kept on edit.
            var metadata = new List<RdItemMetadata>(_requestedMetadata);
            var existingValue = variable.Metadata.FirstOrDefault(x => x.Name == "Value")?.UnevaluatedValue;
            if (!existingValue.IsNullOrEmpty())
            {
                metadata.Add(new RdItemMetadata("Value", existingValue!, IsList: false));
            }
            if (!defaultValue.IsNullOrEmpty())
            {
                metadata.Add(new RdItemMetadata("DefaultValue", defaultValue, IsList: false));
            }

            MsBuildProjectModelOperations.UpdateItem(_session, _projectMark, variable.Identity(),
                "SqlCmdVariable",
                newName, metadata, null, null);
        }
    }

    public bool HasSqlCmdVariable(string name)
    {
        return GetSqlCmdVariables().Any(x => x.EvaluatedInclude == name);
    }

    private IEnumerable<RdProjectItem> GetSqlCmdVariables()
    {
        var context = new RdGetItemsContext(new List<string> { "SqlCmdVariable" }, null,
            fillInMetadata: true);
        return MsBuildProjectModelOperations.GetProjectItems(_session, _projectMark, context);
    }

    private class SqlCmdVariableValueGenerator
    {
        private int _myNextId;

        /// <summary>
        /// Only values of the exact form $(SqlCmdVar__digits) count toward the highest id; any
        /// other value counts as 0.
        /// </summary>
        private static readonly Regex OurSqlCmdVariableRegex = new(@"^\$\(SqlCmdVar__(?<id>\d+)\)$");

        public SqlCmdVariableValueGenerator(MsBuildAddOrUpdateSqlCmdVariableSession session)
        {
            _myNextId = GetHighestSqlCmdVariableId(session);
        }

        public string Generate()
        {
            // Pre-increment: with a highest existing id of 3, the first call returns
            // $(SqlCmdVar__4) and the next returns $(SqlCmdVar__5).
            return $"$(SqlCmdVar__{++_myNextId})";
        }

        private static int GetHighestSqlCmdVariableId(MsBuildAddOrUpdateSqlCmdVariableSession session)
        {
            var sqlCmdVariables = session.GetSqlCmdVariables();

            // Seeding the sequence with 0 keeps Max from throwing when the project has no
            // variables and makes the starting id at least 0.
            return new[] { 0 }.Concat(sqlCmdVariables.Select(sqlCmdVariable => GetId(sqlCmdVariable) ?? 0)).Max();
        }

        private static int? GetId(RdProjectItem? projectItem)
        {
            var metadataValue = GetValue(projectItem);
            if (metadataValue.IsNullOrEmpty())
            {
                return null;
            }

            var match = OurSqlCmdVariableRegex.Match(metadataValue);

            if (!match.Success)
            {
                return null;
            }

            var capture = match.Groups["id"];

            if (!capture.Success)
            {
                return null;
            }

            // A digit run too large for int fails TryParse and yields null, which the caller turns
            // into 0.
            return int.TryParse(capture.Value, out var result) ? result : null;
        }

        private static string? GetValue(RdProjectItem? projectItem)
        {
            return projectItem!.Metadata.FirstOrDefault(x => x.Name == "Value")?.UnevaluatedValue;
        }
    }
}
