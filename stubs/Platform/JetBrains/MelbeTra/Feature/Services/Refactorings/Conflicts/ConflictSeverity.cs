// Stand-in for the vendor platform's ConflictSeverity.
namespace JetBrains.MelbeTra.Feature.Services.Refactorings.Conflicts
{
  public enum ConflictSeverity
  {
    Warning,
    Error
  }
}
