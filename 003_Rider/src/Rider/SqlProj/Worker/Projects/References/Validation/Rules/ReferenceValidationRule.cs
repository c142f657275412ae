namespace Rider.SqlProj.Worker.Projects.References.Validation.Rules;

/// <summary>
/// A check a reference must pass before its model joins the referencing project's model. A rule
/// answers only for the kinds of reference it overrides; null means it has nothing to say.
/// </summary>
internal abstract class ReferenceValidationRule
{
  public virtual ValidationResult? Validate(SqlProjectToArtifactReference reference) => null;

  public virtual ValidationResult? Validate(SqlProjectToSqlProjectReference reference) => null;
}
