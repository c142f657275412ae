// Stand-in for the vendor platform's lazily evaluated values of tree nodes: computed when evaluated (or read after a change of what they are computed from).
using System;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.TreeModel
{
  public sealed class LazyNodeValue<T>
  {
    private readonly Func<T> myCompute;
    private T myValue;
    private bool myEvaluated;

    public LazyNodeValue(Func<T> compute) => myCompute = compute;

    public T Value
    {
      get
      {
        if (!myEvaluated) Evaluate();
        return myValue;
      }
    }

    /// <summary>The value is computed again when next read.</summary>
    public void Invalidate() => myEvaluated = false;

    public void Evaluate()
    {
      myValue = myCompute();
      myEvaluated = true;
    }
  }
}
