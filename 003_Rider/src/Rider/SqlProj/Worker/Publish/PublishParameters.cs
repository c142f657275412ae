/*
 * Carries the user's publish choices from a frontend request to PublishProfile, which turns them
 * into deployment options. These are the target connection, an optional database name, SQLCMD
 * variable values, selected option ids and excluded object types. Every value is fixed at
 * construction.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using Rider.Sqlproj.Worker.Operations.Running;
using Rider.Sqlproj.Worker.Services;

namespace Rider.Sqlproj.Worker.Publish;

internal class PublishParameters
{
  public PublishParameters([NotNull] string connectionString,
                           [CanBeNull] string? databaseName,
                           [NotNull] IReadOnlyDictionary<string, string> sqlCmdVariables,
                           [NotNull] IList<string> selectedOptions,
                           [NotNull] IList<string> excludedObjects,
                           OperationEnvironment operationEnvironment)
  {
    // The raw string is wrapped once here. Later callers then choose between AsString and
    // ErasePassword on the wrapper.
    ConnectionString = new ConnectionStringForDacFx(connectionString);
    DatabaseName = databaseName;
    SqlCmdVariables = sqlCmdVariables;
    SelectedOptions = selectedOptions;
    ExcludedObjects = excludedObjects;
    OperationEnvironment = operationEnvironment;
  }

  [NotNull]
  public ConnectionStringForDacFx ConnectionString { get; }
  public string? DatabaseName { get; }

  [NotNull]
  public IReadOnlyDictionary<string, string> SqlCmdVariables { get; }
  
  [NotNull]
  public IList<string> SelectedOptions { get; }
  
  [NotNull]
  public IList<string> ExcludedObjects { get; }
  
  public OperationEnvironment OperationEnvironment { get; }
}
