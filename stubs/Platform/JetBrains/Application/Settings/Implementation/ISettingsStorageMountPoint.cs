// Stand-in for the vendor platform's ISettingsStorageMountPoint: a layer of settings values. The
// stand-in has the default layer, which the HaveDefaultSettings components fill.
namespace JetBrains.Application.Settings.Implementation
{
  public interface ISettingsStorageMountPoint
  {
    void SetValue(SettingsEntry entry, object index, object value);
    bool TryGetValue(SettingsEntry entry, object index, out object value);
    System.Collections.Generic.IEnumerable<System.Collections.Generic.KeyValuePair<object, object>> GetIndexedValues(SettingsIndexedEntry entry);
  }
}
