/*
 * Lists the validation failures reported for configuration fields such as name, target executable,
 * working directory, arguments, environment variables, URL and configuration selection.
 */
namespace JetBrains.dotCover.ViewModels.Interface
{
  public enum DotCoverValidationError
  {
    /// <summary>
    /// None means no error, and ValidatedValue.IsValid tests for exactly this value.
    /// </summary>
    None,
    NameCannotBeEmpty,
    NameTooLong,
    TargetExecutablePathTooLong,
    TargetExecutableDoesNotExist,
    WorkingDirectoryPathTooLong,
    WorkingDirectoryDoesNotExist,
    TargetArgumentsTooLong,
    EnvironmentVariablesTooLong,
    EnvironmentVariablesHaveLinesWithoutSeparator,
    EnvironmentVariablesHaveLinesWithIncorrectName,
    UrlTooLong,
    UrlInvalid,
    ConfigurationNotSelected,
  }
}
