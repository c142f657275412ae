// Stand-in for the vendor platform's ISettingsCopier: asks the user which layer the settings of a
// layer are copied to, and copies them there.
using System;
using System.Collections.Generic;
using JetBrains.Application.Communication;
using JetBrains.Application.DataContext;
using JetBrains.Application.Settings.Storage.DefaultBody;
using JetBrains.Application.Settings.UserInterface;
using JetBrains.Application.UI.Components;
using JetBrains.Lifetimes;

namespace JetBrains.Application.UI.Options.OptionsDialog.Layers.Actions
{
  public interface ISettingsCopier
  {
    void ShowMoarDialog(Lifetime lifetime, UserFriendlySettingsLayer sourceLayer, UserFriendlySettingsLayers layerman, IList<UserFriendlySettingsLayer> allLayers,
      WebProxySettingsReader webProxySettingsReader, IUIApplication application, InternKeyPathComponent interned, IDataContext context,
      Action<UserFriendlySettingsLayer, IDataContext> copyTo);
  }
}
