// Stand-in for the vendor platform's FindResultConsumer<T>: makes a value of each element a search
// finds (null: skip it) and passes it on, until the merge says to stop.
using System;

namespace JetBrains.MelbeTra.Psi.Search
{
  public class FindResultConsumer<T> : IFindResultConsumer<IDeclaredElement> where T : class
  {
    private readonly Func<FindResult, T> myBuild;
    private readonly Func<T, FindExecution> myMerge;
    private bool myStopped;

    public FindResultConsumer(Func<FindResult, T> build, Func<T, FindExecution> merge)
    {
      myBuild = build;
      myMerge = merge;
    }

    public void Consume(IDeclaredElement result)
    {
      if (myStopped || myBuild(new FindResultInheritedElement(result)) is not { } value) return;
      myStopped = myMerge(value) == FindExecution.Stop;
    }
  }
}
