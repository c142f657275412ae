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
    public UserFriendlySettingsLayers(Lifetime lifetime, ISettingsStore settingsStore)
    {
      var layers = new CollectionEvents<UserFriendlySettingsLayer>(lifetime, "UserEditableLayers", new List<UserFriendlySettingsLayer>(), false);
      layers.Add(new UserFriendlySettingsLayer("This computer", 0, false, settingsStore.BindToContextTransient(ContextRange.ApplicationWide)));
      UserEditableLayers = layers;
    }

    public ICollectionEvents<UserFriendlySettingsLayer> UserEditableLayers { get; }
  }
}
