/*
 * Takes a point-in-time copy of a project for work away from the live model: properties, a cloned
 * schema model, SQLCMD variables and document texts. It also keeps the original model and its
 * write count, which IsStale compares against the current state.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;

namespace Rider.SqlProj.Worker.Projects
{
  internal class SqlProjectSnapshot
  {
    private readonly SqlSchemaModel myOriginalModel;
    private readonly int myModificationCount;
    private readonly IDictionary<string, object> myProperties;

    public SqlSchemaModel ClonedModel { get; }

    public IReadOnlyDictionary<string, string> SqlCmdVariables { get; }

    public string ProjectFilePath { get; }

    public IReadOnlyDictionary<string, string> FileContents { get; }

    public SqlProjectSnapshot(SqlProjectState sqlProjectState)
    {
      ProjectFilePath = sqlProjectState.ProjectFilePath;
      myProperties = sqlProjectState.SqlTaskHost.GetAllProperties();
      myOriginalModel = sqlProjectState.SqlTaskHost.Model;
      // The clone is what callers work on. The original is kept only for the identity and
      // write-count checks.
      ClonedModel = sqlProjectState.SqlTaskHost.CloneDataSchemaModel();
      myModificationCount = myOriginalModel.WriteCount;
      // Copied, so later variable changes in the live state do not show through.
      SqlCmdVariables = new Dictionary<string, string>(sqlProjectState.SqlCmdVariables);
      // Two documents with the same path would make ToDictionary throw.
      FileContents = sqlProjectState.Documents.ToDictionary(x => x.Path, x => x.Text);
    }

    /// <summary>
    /// Null state or a missing model counts as stale. A different model instance, as after a
    /// rebuild, also counts as stale, as do writes to the same model since the copy.
    /// </summary>
    public bool IsStale(SqlProjectState sqlProjectState)
    {
      var model = sqlProjectState?.SqlTaskHost.Model;
      if (model == null) return true;

      if (!ReferenceEquals(myOriginalModel, model)) return true;

      return myModificationCount != model.WriteCount;
    }

    /// <summary>
    /// Returns null for an absent name; otherwise returns the stored object's ToString().
    /// </summary>
    public string GetProjectProperty(string propertyName)
    {
      if (!myProperties.ContainsKey(propertyName)) return null;
      return myProperties[propertyName].ToString();
    }

    /// <summary>
    /// Missing and non-boolean values both give null.
    /// </summary>
    public bool? GetProjectPropertyAsBool(string propertyName)
    {
      var value = GetProjectProperty(propertyName);
      if (bool.TryParse(value, out var result))
        return result;
      return null;
    }
  }
}
