/*
 * Represents a reference to a built database artifact file whose model joins the referencing
 * project's model. The constructor copies the reference settings from the protocol object and then
 * adds the reference to the model. The file path itself is the model file.
 */
using System.Collections.Generic;
using JetBrains.Lifetimes;
using Rider.SqlProj.Worker.Models;
using Rider.SqlProj.Worker.Projects.References.Validation;
using Rider.SqlProj.Worker.Projects.References.Validation.Rules;

namespace Rider.SqlProj.Worker.Projects.References;

/// <summary>
/// A reference to a .dacpac file: its model joins the project's model.
/// </summary>
internal sealed class SqlProjectToArtifactReference : SqlProjectReferenceWithModel
{
  public SqlProjectToArtifactReference(Lifetime lifetime, SqlProject from, SqlProjectState sqlProjectState,
    RdDatabaseProjectToArtifactReference rdReference, IEnumerable<ReferenceValidationRule> validationRules)
    : base(rdReference.Path, from, rdReference.ServerSqlCmdVariable.Value, rdReference.DatabaseSqlCmdVariable.Value,
      rdReference.DatabaseVariableLiteralValue.Value, rdReference.SuppressMissingDependenciesErrors.Value)
  {
    // Runs after the base constructor has stored the path and settings, so the model step sees all
    // of them.
    AddToModel(lifetime, sqlProjectState, validationRules);
  }

  protected override string ModelFile => Path;

  /// <summary>
  /// Because `this` is statically this type, the rule overload for artifact references is the one
  /// chosen.
  /// </summary>
  protected override ValidationResult? Validate(ReferenceValidationRule rule) => rule.Validate(this);
}
