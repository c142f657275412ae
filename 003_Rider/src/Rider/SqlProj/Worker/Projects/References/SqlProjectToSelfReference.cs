using System.Collections.Generic;
using JetBrains.Lifetimes;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.SqlProj.Worker.Models;
using Rider.SqlProj.Worker.Projects.References.Validation.Rules;

namespace Rider.SqlProj.Worker.Projects.References;

/// <summary>
/// The project's own entry among the model's references: the SQLCMD variables it declares, which
/// its scripts and the references' variable bindings resolve against. Kept in step with the
/// project's variables while the project model lives.
/// </summary>
internal sealed class SqlProjectToSelfReference : ISqlProjectReference
{
  private const string SqlCmdVariablesCategory = "SqlCmdVariables";
  private const string SqlCmdVariableType = "SqlCmdVariable";

  private readonly SqlProjectState mySqlProjectState;

  public SqlProjectToSelfReference(Lifetime lifetime, SqlProject from, RdSqlProject rdFrom, SqlProjectState sqlProjectState,
    IEnumerable<ReferenceValidationRule> validationRules)
  {
    From = from;
    Path = rdFrom.ProjectFilePath;
    mySqlProjectState = sqlProjectState;

    UpdateVariables();
    from.SqlCmdVariableChanged.Advise(lifetime, _ => UpdateVariables());
  }

  public string Path { get; }
  public SqlProject From { get; }

  private void UpdateVariables()
  {
    var variables = new CustomSchemaData(SqlCmdVariablesCategory, SqlCmdVariableType);
    foreach (var name in mySqlProjectState.SqlCmdVariables.Keys)
      variables.SetMetadata(name, string.Empty);
    mySqlProjectState.SqlTaskHost.AddOrUpdate(variables);
  }
}
