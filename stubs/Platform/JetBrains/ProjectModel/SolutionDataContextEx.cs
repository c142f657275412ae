// Stand-in for the vendor platform's data context of a solution: a context that holds the solution.
using System.Collections.Generic;
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel.DataContext;

namespace JetBrains.ProjectModel
{
  public static class SolutionDataContextEx
  {
    /// <summary>The settings range a data context reads from (the stand-in store has the application-wide layer only).</summary>
    public static JetBrains.Application.Settings.ContextRange ToContextRange(this IDataContext context) => JetBrains.Application.Settings.ContextRange.Smart(context);

    /// <summary>The solution's data context, as the files of another platform version name it.</summary>
    public static IDataContext ToDataContext2(this ISolution solution) => ToDataContext(solution);

    public static IDataContext ToDataContext(this ISolution solution) =>
      DataContexts.Instance.CreateWithDataRules(Lifetime.Eternal, new Dictionary<string, object> { [ProjectModelDataConstants.SOLUTION.Name] = solution });
  }
}
