// Stand-in for the vendor platform's FindResultConsumer: passes each result of a search to a function.
using System;

namespace JetBrains.MelbeTra.Psi.Search
{
  public class FindResultConsumer
  {
    private readonly Func<FindResult, FindExecution> myConsumer;

    public FindResultConsumer(Func<FindResult, FindExecution> consumer) { myConsumer = consumer; }

    public FindExecution Merge(FindResult result) => myConsumer(result);
  }
}
