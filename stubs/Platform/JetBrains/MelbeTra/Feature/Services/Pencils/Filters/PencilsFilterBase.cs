// Stand-in for the vendor platform's PencilsFilterBase: a filter of highlightings with its texts,
// whether it is shown and whether it is on by default.
using JetBrains.Collections.Viewable;

namespace JetBrains.MelbeTra.Feature.Services.Pencils.Filters
{
  public abstract class PencilsFilterBase : IPencilsFilter
  {
    protected PencilsFilterBase(string id, string groupId, string displayName, string description, bool isVisible, bool isEnabledDefault)
    {
      Id = id;
      GroupId = groupId;
      DisplayName = displayName;
      Description = description;
      DefaultEnabled = isEnabledDefault;
      IsVisible = new ViewableProperty<bool>(isVisible);
    }

    public string Id { get; }
    public string GroupId { get; }
    public string DisplayName { get; }
    public string Description { get; }
    public bool DefaultEnabled { get; }
    public abstract string Kind { get; }
    public IViewableProperty<bool> IsVisible { get; protected set; }
  }
}
