/*
 * A pencils filter built from a viewable visibility property: the base receives only the
 * property's current value, while the filter keeps the property itself and the caller-supplied
 * kind.
 */
using JetBrains.Collections.Viewable;
using JetBrains.MelbeTra.Feature.Services.Pencils.Filters;

namespace JetBrains.Rider.Backend.Features.Pencils
{
  public class ProtocolPencilsFilter : PencilsFilterBase
  {
    public ProtocolPencilsFilter(string id, string groupId, string displayName, string description,
      IViewableProperty<bool> isVisible, bool isEnabledDefault, string kind) : base(id, groupId, displayName, description, isVisible.Value, isEnabledDefault)
    {
      IsVisible = isVisible;
      Kind = kind;
    }

    public override string Kind { get; }
  }
}
