namespace Rider.SqlProj.Worker.Projects.References.Validation;

/// <summary>
/// The outcome of one reference validation rule: success, or a failure with the message shown to
/// the user.
/// </summary>
internal sealed class ValidationResult
{
  private ValidationResult(string? message) => Message = message;

  public bool IsSuccess => Message == null;

  public string? Message { get; }

  public static ValidationResult Success() => new(null);

  public static ValidationResult Failure(string message) => new(message);
}
