// Stand-in for the vendor platform's UnitTestSessionProgressBarViewModel: the progress of a session's launch: its tests and those that have a result, read when asked.
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.UnitTestFramework.Elements;
using JetBrains.MelbeTra.UnitTestFramework.Execution;
using JetBrains.MelbeTra.UnitTestFramework.Session;
using JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels
{
  public sealed class UnitTestSessionProgressBarViewModel
  {
    public UnitTestSessionProgressBarViewModel(Lifetime lifetime, IUnitTestSession session, IUnitTestResultManager resultManager)
    {
      IReadOnlyList<IUnitTestElement> Tests() =>
        (session.Launch.Value?.Elements ?? (IReadOnlyCollection<IUnitTestElement>)new IUnitTestElement[0]).Where(e => e.Kind == UnitTestElementKind.Test).ToList();
      bool Done(IUnitTestElement test) =>
        !resultManager.GetResult(test, session).Status.Has(UnitTestStatus.Running | UnitTestStatus.Pending | UnitTestStatus.Unknown);
      CompletedCount = new Computed<TestCount>(() => { var done = Tests().Count(Done); return new TestCount(done, done); });
      TotalCount = new Computed<int>(() => Tests().Count);
      IsIndeterminate = new Computed<bool>(() => !session.IsIdle.Value && Tests().Count == 0);
      Message = new Computed<string>(() => session.IsIdle.Value ? "" : $"{CompletedCount.Value.Total} of {TotalCount.Value}");
    }

    public IProperty<bool> IsIndeterminate { get; }
    public IProperty<string> Message { get; }
    public IProperty<TestCount> CompletedCount { get; }
    public IProperty<int> TotalCount { get; }

    private sealed class Computed<T> : IProperty<T>
    {
      private readonly Func<T> myValue;
      public Computed(Func<T> value) => myValue = value;
      public T Value { get => myValue(); set => throw new NotSupportedException("The progress is computed"); }
      public bool HasValue => true;
      /// <summary>
      /// Nothing fires this signal and setting Value throws, so subscribers never hear of progress;
      /// a JetBrains DataFlow Property stores a value that is set and fires Change when it differs.
      /// </summary>
      public ISource<PropertyChangedEventArgs<T>> Change { get; } = new Signal<PropertyChangedEventArgs<T>>();
    }
  }
}
