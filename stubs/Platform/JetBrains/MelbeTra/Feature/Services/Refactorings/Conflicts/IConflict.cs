// Stand-in for the vendor platform's IConflict: a reason a refactoring's changes may break the code.
namespace JetBrains.MelbeTra.Feature.Services.Refactorings.Conflicts
{
  public interface IConflict
  {
    ConflictSeverity Severity { get; }
    string Description { get; }
  }
}
