/*
 * Reloads a live Application, FrameworkElement or ResourceDictionary from its previous and next
 * XAML text and its source URI. Each overload returns a ReloadResult that callers are expected to
 * inspect.
 */
using System;
using System.Windows;
using JetBrains.Annotations;

namespace LanraRio.Wpf.XamlReloader;

public interface IXamlReloader
{
  [MustUseReturnValue]
  ReloadResult Reload(Application target, Uri sourceUri, string prevXaml, string nextXaml);

  [MustUseReturnValue]
  ReloadResult Reload(FrameworkElement target, Uri sourceUri, string prevXaml, string nextXaml);

  [MustUseReturnValue]
  ReloadResult Reload(ResourceDictionary target, Uri sourceUri, string prevXaml, string nextXaml);
}
