// Stand-in for the vendor platform's PropertyInterruptionSource: interrupts while a property's value says so.
using System;
using JetBrains.DataFlow;

namespace JetBrains.Application.Progress
{
  public sealed class PropertyInterruptionSource<T> : IInterruptionSource
  {
    private readonly IProperty<T> myProperty;
    private readonly Func<T, bool> myIsInterrupting;

    public PropertyInterruptionSource(IProperty<T> property, Func<T, bool> isInterrupting)
    {
      myProperty = property;
      myIsInterrupting = isInterrupting;
    }

    public bool IsInterrupted => myIsInterrupting(myProperty.Value);
  }
}
