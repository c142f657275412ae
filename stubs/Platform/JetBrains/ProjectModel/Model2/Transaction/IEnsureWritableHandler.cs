// Stand-in for the vendor platform's IEnsureWritableHandler: makes sure that files (of projects, of
// the solution, or given paths) can be written before a change writes them.
namespace JetBrains.ProjectModel.Model2.Transaction
{
  public interface IEnsureWritableHandler
  {
    EnsureWritableCollection CreateCollection();
  }
}
