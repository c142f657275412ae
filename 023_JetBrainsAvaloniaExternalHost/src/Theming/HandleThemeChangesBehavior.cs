/*
 * Loads each theme the loader selects into the attached Avalonia application. The subscription
 * lives on a nested lifetime that is created on attach and terminated on detach.
 */
using System;
using Avalonia;
using Avalonia.Controls;
using Avalonia.Xaml.Interactivity;
using JetBrains.Annotations;
using JetBrains.Lifetimes;
using JetBrains.UI.Avalonia.Theming;

namespace JetBrains.AvaloniaExternal.Host.Theming;

public class HandleThemeChangesBehavior : Behavior<Avalonia.Application>
{
  private readonly IThemeLoader _themeLoader;
  private LifetimeDefinition? _lifetimeDef;

  public HandleThemeChangesBehavior([NotNull] IThemeLoader themeLoader)
  {
    _themeLoader = themeLoader ?? throw new ArgumentNullException(nameof(themeLoader));
  }
  
  protected override void OnAttached()
  {
    if (AssociatedObject == null || _themeLoader == null)
      return;
    // The parent is Eternal, so only OnDetaching ends this subscription.
    _lifetimeDef = Lifetime.Eternal.CreateNested();
    _themeLoader.ThemeSelected.Advise(_lifetimeDef.Lifetime, 
      selectedTheme => _themeLoader.LoadTheme(AssociatedObject, selectedTheme));
  }
  
  protected override void OnDetaching()
  {
    if (AssociatedObject == null)
      return;
    // Terminating the nested lifetime removes the ThemeSelected handler, so no more themes are
    // loaded after detaching.
    _lifetimeDef.Terminate();
  }
}
