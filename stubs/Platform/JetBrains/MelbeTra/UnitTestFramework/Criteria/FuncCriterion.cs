// Stand-in for the vendor platform's FuncCriterion: the tests that a function takes.
using System;
using JetBrains.MelbeTra.UnitTestFramework.Elements;

namespace JetBrains.MelbeTra.UnitTestFramework.Criteria
{
  public sealed class FuncCriterion : IUnitTestElementCriterion
  {
    private readonly Func<IUnitTestElement, bool> myFunc;

    public FuncCriterion(Func<IUnitTestElement, bool> func) { myFunc = func; }

    public bool Matches(IUnitTestElement element) => myFunc(element);
  }
}
