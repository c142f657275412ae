// Stand-in for the vendor platform's ConflictType: what a conflict is about.
namespace JetBrains.MelbeTra.Feature.Services.Refactorings.Conflicts
{
  public enum ConflictType
  {
    Conflict,
    Usage
  }
}
