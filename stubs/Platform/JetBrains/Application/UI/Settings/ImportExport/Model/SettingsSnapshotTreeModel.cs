// Stand-in for the vendor platform's SettingsSnapshotTreeModel: the tree of the settings of a source's
// snapshot that the copy-settings dialog offers: one item for each settings key that has values in
// it (null until the snapshot is read), each checked or not.
using System.Collections.Generic;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;

namespace JetBrains.Application.UI.Settings.ImportExport.Model
{
  public class SettingsSnapshotTreeModel
  {
    public IProperty<IList<ItemModel>> RootItems { get; } = new Property<IList<ItemModel>>("RootItems");

    public class ItemModel
    {
      public ItemModel(SettingsKey key, IDictionary<string, string> values)
      {
        Key = new ItemKey(key);
        Values = values;
      }

      public ItemKey Key { get; }
      public IList<ItemModel> Children { get; } = new List<ItemModel>();
      public IProperty<bool> IsSelected { get; } = new Property<bool>("IsSelected", false);

      /// <summary>The item's values, by their stored key.</summary>
      internal IDictionary<string, string> Values { get; }
    }

    public sealed class ItemKey
    {
      public ItemKey(SettingsKey settingsKey) { SettingsKey = settingsKey; }
      public SettingsKey SettingsKey { get; }
    }
  }
}
