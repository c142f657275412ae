// Stand-in for the vendor platform's RenameRefactoringService (a host: the code model's rename engine
// is not here, so no element can be renamed and a rename changes nothing).
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Refactorings.Specific.Rename
{
  public class RenameRefactoringService
  {
    public static readonly RenameRefactoringService Instance = new RenameRefactoringService();

    public RenameAvailabilityCheckResult CheckRenameAvailability(IDeclaredElement element) => RenameAvailabilityCheckResult.CanNotBeRenamed;

    /// <summary>Renames as the data says, with the conflicts it met; null when it did not run.</summary>
    public static RenameConflictsResult RenameAndGetConflicts(ISolution solution, RenameDataProvider dataProvider, object textControl) => null;
  }
}
