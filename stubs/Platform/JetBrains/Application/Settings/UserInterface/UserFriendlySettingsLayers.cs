// Stand-in for the vendor platform's UserFriendlySettingsLayers: the settings layers that the user edits (the settings
// store of this host has one, the application-wide layer).
using System.Collections.Generic;
using JetBrains.Application.Settings;
using JetBrains.DataFlow;
using JetBrains.Lifetimes;

namespace JetBrains.Application.Settings.UserInterface
{
  [ShellComponent]
  public class UserFriendlySettingsLayers
  {
    /// <summary>The keys of a settings layer's metadata: its id as the user sees it, and whether it is hidden from the user.</summary>
    public const string LayerId = "LayerId";
    public const string IsHiddenFromUserFriendlyLayers = "IsHiddenFromUserFriendlyLayers";

    public UserFriendlySettingsLayers(Lifetime lifetime, ISettingsStore settingsStore)
    {
      var layers = new CollectionEvents<UserFriendlySettingsLayer>(lifetime, "UserEditableLayers", new List<UserFriendlySettingsLayer>(), false);
      layers.Add(new UserFriendlySettingsLayer("This computer", 0, false, settingsStore.BindToContextTransient(ContextRange.ApplicationWide)));
      UserEditableLayers = layers;
      SettingsStore = settingsStore;
    }

    public ISettingsStore SettingsStore { get; }

    /// <summary>The layer of the id: the product's global layer is the store's application-wide one, the first of the user's.</summary>
    public UserFriendlySettingsLayer GetLayerById(string id) =>
      id == Storage.DefaultFileStorages.GlobalSettings.ProductGlobalLayerIdValue ? System.Linq.Enumerable.First(UserEditableLayers) : null;

    public ICollectionEvents<UserFriendlySettingsLayer> UserEditableLayers { get; }
  }
}
