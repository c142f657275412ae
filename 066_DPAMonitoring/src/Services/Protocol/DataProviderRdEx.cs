using System;
using JetBrains.Collections.Viewable;
using JetBrains.Common.Util.DataPipes;
using JetBrains.Lifetimes;

namespace DPA.Monitoring.Services.Protocol
{
  public static class DataProviderRdEx
  {
    /// <summary>Keeps the protocol property at the converted value of the provider, now and on each change, while the lifetime lasts.</summary>
    public static void BindToRd<T, TRd>(this IDataProvider<T> source, Lifetime lifetime, IViewableProperty<TRd> target, Func<T, TRd> convert)
    {
      source.Subscribe(lifetime, value => target.Value = convert(value));
    }
  }
}
