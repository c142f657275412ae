// Stand-in for the vendor platform's CandidatesNavigator: carries out one of the candidates of a
// navigation. The IDE would offer a menu of several; its host here takes the first.
using System.Collections.Generic;
using System.Linq;
using JetBrains.Application.DataContext;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Navigation.ExecutionHosting
{
  [SolutionComponent]
  public class CandidatesNavigator
  {
    public void ExecuteCandidatesWithContext(IDataContext context, IEnumerable<ICandidateExecutor> candidates) =>
      candidates.FirstOrDefault()?.Execute();
  }

  public interface ICandidateExecutor
  {
    void Execute();
  }
}
