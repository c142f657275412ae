// Stand-in for the profiling engine's IInstantiatedFilterVisitor: what is done with each kind of a
// snapshot's instantiated filters.
using JetBrains.DotTrace.DataStructures.CallTree;

namespace JetBrains.DotTrace.Features.Filtration.InstantiatedFilters
{
  public interface IInstantiatedFilterVisitor
  {
    void EnumFilter<TKey, TPayload>(IInstantiatedEnumFilter<TKey, TPayload> modelFilter) where TPayload : struct, ICallTreePayload<TPayload>;
    void RadioGroupFilter<TKey, TPayload>(IInstantiatedRadioGroupFilter<TKey, TPayload> modelFilter) where TPayload : struct, ICallTreePayload<TPayload>;
    void CallTreeFilter<TPayload>(InstantiatedCallTreeFilter<TPayload> modelFilter) where TPayload : struct, ICallTreePayload<TPayload>;
    void ToggleFilter<TPayload>(IInstantiatedToggleFilter<TPayload> modelFilter) where TPayload : struct, ICallTreePayload<TPayload>;
    void RadioButtonFilter<TPayload>(IInstantiatedRadioButtonFilter<TPayload> modelFilter) where TPayload : struct, ICallTreePayload<TPayload>;
    void YesNoFilter<TPayload>(IInstantiatedYesNoFilter<TPayload> modelFilter) where TPayload : struct, ICallTreePayload<TPayload>;
    void ClearableFilter(IInstantiatedClearableFilter modelFilter);
  }
}
