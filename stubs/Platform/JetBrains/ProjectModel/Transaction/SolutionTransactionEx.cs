// Stand-in for the vendor platform's transactions of the project model of a solution.
using System;

namespace JetBrains.ProjectModel.Transaction
{
  public static class SolutionTransactionEx
  {
    public static IProjectModelTransactionCookie CreateTransactionCookie(this ISolution solution, DefaultAction defaultAction, string title) =>
      new ProjectModelTransactionCookie(solution, defaultAction, title);
  }
}
