/*
 * Holds the live data SqlProject builds for one model: the task host, the file path, and the
 * SQLCMD variables and documents that SqlProject's subscriptions fill. A new instance replaces it
 * on each rebuild.
 */
using System.Collections.Generic;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.Projects.Documents;
using Rider.SqlProj.Worker.Unsafe;

namespace Rider.SqlProj.Worker.Projects
{
  internal class SqlProjectState
  {
    public SqlProjectState(string projectFilePath, UnsafeSqlTaskHost sqlTaskHost)
    {
      ProjectFilePath = projectFilePath;
      SqlTaskHost = sqlTaskHost;
      SqlCmdVariables = new Dictionary<string, string>();
      Documents = new List<SqlProjectDocument>();
    }

    public Dictionary<string, string> SqlCmdVariables { get; }

    public List<SqlProjectDocument> Documents { get; }

    public string ProjectFilePath { get; }

    public UnsafeSqlTaskHost SqlTaskHost { get; }
  }
}
