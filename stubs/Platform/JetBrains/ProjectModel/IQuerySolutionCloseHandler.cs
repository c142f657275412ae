// Stand-in for the vendor platform's IQuerySolutionCloseHandler: a handler asked before the solution closes.
namespace JetBrains.ProjectModel
{
  public interface IQuerySolutionCloseHandler
  {
  }
}
