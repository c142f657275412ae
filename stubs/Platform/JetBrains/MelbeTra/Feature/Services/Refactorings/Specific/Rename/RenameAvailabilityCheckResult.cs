// Stand-in for the vendor platform's RenameAvailabilityCheckResult: whether an element can be renamed.
namespace JetBrains.MelbeTra.Feature.Services.Refactorings.Specific.Rename
{
  public enum RenameAvailabilityCheckResult
  {
    CanBeRenamed,
    CanNotBeRenamed
  }
}
