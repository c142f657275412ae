// Stand-in for the vendor platform's SettingsSourceModel: where the copy-settings dialog reads settings
// from: a layer of the IDE's settings store (the stand-in store's application-wide one) or a settings
// file. Only the values written to the layer are read (the stand-in store keeps no layers of defaults
// that could be told apart from it).
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using JetBrains.Application.Communication;
using JetBrains.Application.Settings;
using JetBrains.Application.Settings.Storage.DefaultBody;
using JetBrains.Application.Settings.Storage.DefaultFileStorages;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Settings.ImportExport.Model
{
  public class SettingsSourceModel
  {
    public enum SourceKind { Ide, File }

    public SettingsSourceModel(Lifetime lifetime, ISettingsStore settingsStore, WebProxySettingsReader webProxySettingsReader, InternKeyPathComponent interned)
    {
      SettingsStore = settingsStore;
    }

    public ISettingsStore SettingsStore { get; }
    public IProperty<SourceKind> SelectedSource { get; } = new Property<SourceKind>("SelectedSource", SourceKind.Ide);
    public StoreSource Store { get; } = new StoreSource();
    public FileSource FileStorage { get; } = new FileSource();

    public sealed class StoreSource
    {
      public IProperty<ContextRange> SelectedStore { get; } = new Property<ContextRange>("SelectedStore", ContextRange.ApplicationWide);
      public StoreLayers AvailableStores { get; } = new StoreLayers();
      public IProperty<bool> IsReadingDefaultsFromSource { get; } = new Property<bool>("IsReadingDefaultsFromSource", true);
    }

    public sealed class StoreLayers
    {
      /// <summary>The layer of the store that the id names: the product's global layer is the application-wide one.</summary>
      public ContextRange GetLayerById(string id) => id == GlobalSettings.ProductGlobalLayerIdValue ? ContextRange.ApplicationWide : null;
    }

    public sealed class FileSource
    {
      public IProperty<string> FileStorageFilename { get; } = new Property<string>("FileStorageFilename");
    }

    /// <summary>The values of the source by their stored key (the key class's full name and the entry's name), as text.</summary>
    internal IDictionary<string, string> ReadValues()
    {
      if (SelectedSource.Value == SourceKind.File)
        return XDocument.Load(FileStorage.FileStorageFilename.Value).Root!.Elements("Entry")
          .ToDictionary(entry => (string)entry.Attribute("Key"), entry => entry.Value);
      return ((SettingsStore)SettingsStore).WrittenValues(Store.SelectedStore.Value);
    }
  }
}
