namespace JetBrains.dotCover.Ide.Core.UnitTesting.Model.Interface.SolutionCoverage
{
  /// <summary>
  /// What a notification of the solution's coverage tells: an operation in progress, or an error.
  /// </summary>
  public enum NotificationType
  {
    Loading,
    Error
  }
}
