/*
 * Validates the SQLCMD variables of artifact and SQL-project references, returning the first
 * failure in order. Each named server or database variable must be defined in the referencing
 * project. A server variable also requires either a database variable or a literal database value.
 */
using JetBrains.Annotations;

namespace Rider.SqlProj.Worker.Projects.References.Validation.Rules
{
  /// <summary>
  /// Marks the class as instantiated implicitly, so it is not flagged as unused.
  /// </summary>
  [UsedImplicitly]
  internal class ValidSqlCmdVariablesRule : ReferenceValidationRule
  {
    public override ValidationResult? Validate(SqlProjectToArtifactReference reference)
    {
      return ValidateInner(reference);
    }

    public override ValidationResult? Validate(SqlProjectToSqlProjectReference reference)
    {
      return ValidateInner(reference);
    }

    private static ValidationResult ValidateInner(ISqlProjectReferenceWithModel reference)
    {
      // A blank server variable passes this check, because CheckMissingVariable treats null or
      // whitespace as nothing to look up.
      if (!CheckMissingVariable(reference, reference.ServerSqlCmdVariable!))
      {
        return ValidationResult.Failure
          ($"Server variable: {reference.ServerSqlCmdVariable} is missing in the source project");
      }

      if (!CheckMissingVariable(reference, reference.DatabaseSqlCmdVariable!))
      {
        return ValidationResult.Failure
          ($"Database variable: {reference.DatabaseSqlCmdVariable} is missing in the source project");
      }

      if (!IfServerVariableExistDatabaseVariableMustExist(reference))
      {
        return ValidationResult.Failure("Both server and database variable must exist");
      }

      return ValidationResult.Success();
    }

    private static bool CheckMissingVariable(ISqlProjectReferenceWithModel reference, string variable)
    {
      // True when the name is blank or the referencing project defines it.
      return string.IsNullOrWhiteSpace(variable) || reference.From.GetSqlCmdVariable(variable) != null;
    }

    private static bool IfServerVariableExistDatabaseVariableMustExist
      (ISqlProjectReferenceWithModel reference)
    {
      // For example, server "$(S)" with a blank database variable and literal "db" passes; with
      // the literal also blank it fails.
      return string.IsNullOrWhiteSpace(reference.ServerSqlCmdVariable) ||
             !string.IsNullOrWhiteSpace(reference.DatabaseSqlCmdVariable) ||
             !string.IsNullOrWhiteSpace(reference.DatabaseVariableLiteralValue);
    }
  }
}
