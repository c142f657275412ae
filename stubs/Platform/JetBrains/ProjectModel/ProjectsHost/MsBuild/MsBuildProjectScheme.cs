// Stand-in for the vendor platform's MsBuildProjectScheme: the items, metadata and properties of
// project files that the MSBuild host reads; metadata belongs to the item registered last, and
// the flag tells whether a value is expanded (not unless asked).
using System.Collections.Generic;

namespace JetBrains.ProjectModel.ProjectsHost.MsBuild
{
  public sealed class MsBuildProjectScheme
  {
    private string myLastItem;

    public Dictionary<string, bool> Properties { get; } = new Dictionary<string, bool>();
    public Dictionary<string, Dictionary<string, bool>> Items { get; } = new Dictionary<string, Dictionary<string, bool>>();

    public void RegisterProperty(string name, bool expand = false) => Properties[name] = expand;

    public void RegisterItem(string itemType)
    {
      myLastItem = itemType;
      if (!Items.ContainsKey(itemType)) Items[itemType] = new Dictionary<string, bool>();
    }

    public void RegisterMetadata(string name, bool expand = false)
    {
      if (myLastItem != null) Items[myLastItem][name] = expand;
    }
  }
}
