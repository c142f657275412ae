// Stand-in for the vendor platform's helper that runs a change of the project model in a
// transaction that commits when it ends, and a change of the solution's structure, which a closed solution refuses.
using System;
using JetBrains.DocumentManagers.Transactions;
using JetBrains.ProjectModel.Transaction;

namespace JetBrains.ProjectModel
{
  public static class SolutionTransactionEx
  {
    public static void InvokeUnderTransaction(this ISolution solution, Action<IProjectModelTransactionCookie> action)
    {
      using var cookie = solution.CreateTransactionCookie(DefaultAction.Commit, "Project model change");
      action(cookie);
    }

    /// <summary>Throws where the project model cannot be changed: the solution is closed.</summary>
    public static void AssertProjectModelReadyToModifications(this ISolution solution)
    {
      if (!solution.IsValid()) throw new InvalidOperationException("The project model cannot be modified: the solution " + solution.Name + " is closed");
    }

    /// <summary>Runs a change of the solution's structure under the write lock.</summary>
    public static void InvokeSolutionModification(this ISolution solution, Action action)
    {
      using (solution.Locks.UsingWriteLock()) action();
    }
  }
}
