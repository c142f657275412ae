// Stand-in for the vendor platform's IPencilsFilter: a filter of the highlightings that the editor
// shows (a kind of highlighting that the user may turn off), in a group, visible or not.
using JetBrains.Collections.Viewable;

namespace JetBrains.MelbeTra.Feature.Services.Pencils.Filters
{
  public interface IPencilsFilter
  {
    string Id { get; }
    string GroupId { get; }
    string DisplayName { get; }
    string Description { get; }
    bool DefaultEnabled { get; }
    string Kind { get; }
    IViewableProperty<bool> IsVisible { get; }
  }
}
