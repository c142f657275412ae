// Stand-in for the vendor platform's SettingsSnapshotTreeAutomationBase: the tree of the settings of a
// layer's snapshot, by its root items (null until the snapshot is read); each item has its name,
// description and children, and whether it is checked (null when some of its children are).
using System.Collections.Generic;
using JetBrains.DataFlow;

namespace JetBrains.Application.Settings.UserInterface
{
  public abstract class SettingsSnapshotTreeAutomationBase
  {
    public IProperty<IList<ItemAutomation>> RootItems { get; } = new Property<IList<ItemAutomation>>("RootItems");

    public class ItemAutomation
    {
      public ItemAutomation(string name, string description)
      {
        Name = name;
        Description = description;
      }

      public string Name { get; }
      public string Description { get; }
      public List<ItemAutomation> Children { get; } = new List<ItemAutomation>();
      public IProperty<bool?> IsCheckedTriState { get; } = new Property<bool?>("IsCheckedTriState", false);
    }
  }
}
