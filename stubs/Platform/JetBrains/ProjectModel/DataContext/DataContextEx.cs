// Stand-in for the vendor platform's data context of a solution.
using JetBrains.Application.DataContext;

namespace JetBrains.ProjectModel.DataContext
{
  public static class DataContextEx
  {
    public static IDataContext ToDataContext(this ISolution solution) => new SolutionDataContext(solution);

    private sealed class SolutionDataContext : IDataContext
    {
      private readonly ISolution mySolution;
      public SolutionDataContext(ISolution solution) { mySolution = solution; }
      public object GetData(string key) => key == "Solution" ? mySolution : null;
      public T GetData<T>(DataConstant<T> constant) where T : class => GetData(constant.Name) as T;
      public override string ToString() => mySolution.Name;
    }
  }
}
