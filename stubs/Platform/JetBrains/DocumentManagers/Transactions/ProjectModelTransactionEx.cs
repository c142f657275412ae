// Stand-in for the vendor platform's transactions of the project model of a solution.
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.ProjectModel.Transaction;

namespace JetBrains.DocumentManagers.Transactions
{
  public static class ProjectModelTransactionEx
  {
    public static IProjectModelTransactionCookie CreateTransactionCookie(this ISolution solution, DefaultAction defaultAction, string title) =>
      solution.CreateTransactionCookie(defaultAction, title, JetBrains.Application.Progress.NullProgressIndicator.Create());

    /// <summary>Made by the solution's transaction factory where it has one.</summary>
    public static IProjectModelTransactionCookie CreateTransactionCookie(this ISolution solution, DefaultAction defaultAction, string title, JetBrains.Application.Progress.IProgressIndicator progress) =>
      solution.GetComponents(typeof(ProjectModelTransactionFactory)).FirstOrDefault() is ProjectModelTransactionFactory factory
        ? factory.CreateTransactionCookie(defaultAction, title, null, false, progress)
        : new ProjectModelTransactionCookie(solution, defaultAction, title);
  }
}
