// Stand-in for the profiling engine's IInstantiatedYesNoFilter: a filter by a yes-or-no property
// (or neither), with the payload of each answer.
using System;
using JetBrains.Common.Util.DataPipes;
using JetBrains.DotTrace.DataStructures.CallTree;
using JetBrains.UI.RichText;

namespace JetBrains.DotTrace.Features.Filtration.InstantiatedFilters
{
  public interface IInstantiatedYesNoFilter<TPayload> : IInstantiatedFilter where TPayload : struct, ICallTreePayload<TPayload>
  {
    Func<bool, RichText> NamePresenter { get; }
    IDataController<bool?> SelectedValue { get; }
    IDataProvider<PresentablePayloads<bool, TPayload>> Payloads { get; }
  }
}
