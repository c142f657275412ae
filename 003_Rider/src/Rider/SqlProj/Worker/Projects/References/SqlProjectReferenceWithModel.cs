using System.Collections.Generic;
using System.Linq;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using Microsoft.Data.Tools.Schema.Sql.Build;
using Rider.SqlProj.Shared;
using Rider.SqlProj.Worker.Projects.References.Validation;
using Rider.SqlProj.Worker.Projects.References.Validation.Rules;

namespace Rider.SqlProj.Worker.Projects.References;

/// <summary>
/// A reference that brings another model (a .dacpac) into the referencing project's model, bound
/// through its SQLCMD variables. The model is added while the reference lives and the rules pass,
/// and removed when the reference ends.
/// </summary>
internal abstract class SqlProjectReferenceWithModel : ISqlProjectReferenceWithModel
{
  private static readonly ILog ourLog = Log.GetLog<SqlProjectReferenceWithModel>();

  protected SqlProjectReferenceWithModel(string path, SqlProject from, string? serverSqlCmdVariable,
    string? databaseSqlCmdVariable, string? databaseVariableLiteralValue, bool suppressMissingDependenciesErrors)
  {
    Path = path;
    From = from;
    ServerSqlCmdVariable = serverSqlCmdVariable ?? "";
    DatabaseSqlCmdVariable = databaseSqlCmdVariable ?? "";
    DatabaseVariableLiteralValue = databaseVariableLiteralValue ?? "";
    SuppressMissingDependenciesErrors = suppressMissingDependenciesErrors;
  }

  public string Path { get; }
  public SqlProject From { get; }
  public string ServerSqlCmdVariable { get; }
  public string DatabaseSqlCmdVariable { get; }
  public string DatabaseVariableLiteralValue { get; }
  public bool SuppressMissingDependenciesErrors { get; }

  /// <summary>The file of the referenced model, or null while there is none to add.</summary>
  protected abstract string? ModelFile { get; }

  protected abstract ValidationResult? Validate(ReferenceValidationRule rule);

  /// <summary>The first failing rule, or null when all pass.</summary>
  public ValidationResult? Validate(IEnumerable<ReferenceValidationRule> rules) =>
    rules.Select(Validate).FirstOrDefault(result => result is { IsSuccess: false });

  protected void AddToModel(Lifetime lifetime, SqlProjectState sqlProjectState, IEnumerable<ReferenceValidationRule> rules)
  {
    var failure = Validate(rules);
    if (failure != null)
    {
      ourLog.Warn($"Reference {Path} of {From.Path} is not added to the model: {failure.Message}");
      return;
    }

    var modelFile = ModelFile;
    if (modelFile == null || !System.IO.File.Exists(modelFile))
    {
      ourLog.Warn($"Reference {Path} of {From.Path} has no model file yet ({modelFile})");
      return;
    }

    var metadata = new Dictionary<string, string>
    {
      [SqlProjMetadata.SuppressMissingDependenciesErrors] = SuppressMissingDependenciesErrors.ToString(),
      [SqlProjMetadata.ServerSqlCmdVariable] = ServerSqlCmdVariable,
      [SqlProjMetadata.DatabaseSqlCmdVariable] = DatabaseSqlCmdVariable,
      [SqlProjMetadata.DatabaseVariableLiteralValue] = DatabaseVariableLiteralValue,
    };
    lifetime.Bracket(
      () => sqlProjectState.SqlTaskHost.AddOrUpdate(SqlTaskHost.CreateCustomSchemaData(modelFile, metadata)),
      () => sqlProjectState.SqlTaskHost.RemoveCustomSchemaData(modelFile));
  }
}
