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
    }

    public ICollectionEvents<UserFriendlySettingsLayer> UserEditableLayers { get; }
  }
}
