// Stand-in for the vendor platform's RenameProjectTransaction: the steps of a project's rename.
namespace JetBrains.MelbeTra.Refactorings.RenameProject
{
  public class RenameProjectTransaction
  {
    /// <summary>A change of the project model that the rename makes beside moving the project.</summary>
    public interface IProjectModelFix
    {
    }
  }
}
