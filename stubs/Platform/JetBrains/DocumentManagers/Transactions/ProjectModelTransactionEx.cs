// Stand-in for the vendor platform's transactions of the project model of a solution.
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Transaction;

namespace JetBrains.DocumentManagers.Transactions
{
  public static class ProjectModelTransactionEx
  {
    public static IProjectModelTransactionCookie CreateTransactionCookie(this ISolution solution, DefaultAction defaultAction, string title) =>
      new ProjectModelTransactionCookie(solution, defaultAction, title);

    public static IProjectModelTransactionCookie CreateTransactionCookie(this ISolution solution, DefaultAction defaultAction, string title, JetBrains.Application.Progress.IProgressIndicator progress) =>
      new ProjectModelTransactionCookie(solution, defaultAction, title);
  }
}
