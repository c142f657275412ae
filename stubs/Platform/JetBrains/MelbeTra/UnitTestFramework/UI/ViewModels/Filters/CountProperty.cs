// Stand-in for the vendor platform's counts of filters: a property whose value is counted when it is read.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;

namespace JetBrains.MelbeTra.UnitTestFramework.UI.ViewModels.Filters
{
  internal sealed class CountProperty : IProperty<TestCount>
  {
    private readonly Func<TestCount> myCount;
    public CountProperty(Func<TestCount> count) => myCount = count;
    public TestCount Value { get => myCount(); set => throw new NotSupportedException("A count is computed"); }
    public bool HasValue => true;
    public ISource<PropertyChangedEventArgs<TestCount>> Change { get; } = new Signal<PropertyChangedEventArgs<TestCount>>();
  }
}
