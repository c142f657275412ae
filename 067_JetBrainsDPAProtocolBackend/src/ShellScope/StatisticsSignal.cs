/*
 * Three readonly struct wrappers around an RdSignal, each firing statistics session data. One
 * fires a single id, one fires an id with a new id, and one fires an id with a value of type T.
 * The two-argument forms pack their arguments into the tuple the signal carries.
 */
using DPA.Core.ShellComponents;
using JetBrains.Collections.Viewable;
using JetBrains.Lifetimes;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;

namespace JetBrains.DPA.Protocol.Backend.ShellScope
{

  internal readonly struct StatisticsSignal
  {
    private readonly RdSignal<StatisticsSessionId> mySignal;
    public StatisticsSignal(RdSignal<StatisticsSessionId> signal) => mySignal = signal;
    public void Fire(StatisticsSessionId id) => mySignal.Fire(id);
  }

  internal readonly struct StatisticsSignal2
  {
    private readonly RdSignal<(StatisticsSessionId id, StatisticsSessionId newId)> mySignal;
    public StatisticsSignal2(RdSignal<(StatisticsSessionId id, StatisticsSessionId newId)> signal) => mySignal = signal;
    /// <summary>
    /// For example, Fire(a, b) sends the tuple (id: a, newId: b) as one signal value.
    /// </summary>
    public void Fire(StatisticsSessionId id, StatisticsSessionId newId) => mySignal.Fire((id, newId));
  }

  internal readonly struct StatisticsSignal<T>
  {
    private readonly RdSignal<(StatisticsSessionId id, T data)> mySignal;
    public StatisticsSignal(RdSignal<(StatisticsSessionId id, T data)> signal) => mySignal = signal;
    public void Fire(StatisticsSessionId id, T data) => mySignal.Fire((id, data));
  }
}
