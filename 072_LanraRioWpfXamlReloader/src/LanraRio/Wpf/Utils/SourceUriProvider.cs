/*
 * Works out the XAML source URI for a root view, element, dispatcher object or resource
 * dictionary. Elements use WPF visual diagnostics and dictionaries use their Source property,
 * while unsupported types log a warning and give null.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Diagnostics;
using System.Windows.Markup;
using System.Windows.Threading;
using LanraRio.Wpf.XamlReloader.Utils.Resources;
using LanraRio.Wpf.XamlReloader.Utils.Tree;
using JetBrains.Annotations;
using static System.FormattableString;

namespace LanraRio.Wpf.Utils;

internal static class SourceUriProvider
{
  [CanBeNull]
  public static Uri? TryGetSourceUri(object obj)
  {
    switch (obj)
    {
      // This case is checked before the general FrameworkElement case, which would otherwise catch
      // root views.
      case FrameworkElement { } fe when fe.IsXamlRootView():
        return ResolveRootViewSourceUri(fe);
      case FrameworkElement or DispatcherObject:
        return VisualDiagnostics.GetXamlSourceInfo(obj)?.SourceUri;
      case ResourceDictionary { Source: { } absUri } _ when absUri.IsAbsoluteUri:
        return absUri;
      case ResourceDictionary { Source: { } } rd:
        // A relative Source is resolved against the dictionary's BaseUri, or against
        // PackUriParts.BaseUri when that is null.
        return new Uri(((IUriContext)rd).BaseUri ?? PackUriParts.BaseUri, rd.Source);
      case ResourceDictionary { Source: null }:
        // A dictionary without a Source returns null with no warning, unlike an unsupported type.
        return null;
      default:
        return LogAndReturnNull(obj);
    }
  }

  [CanBeNull]
  private static Uri? ResolveRootViewSourceUri(FrameworkElement rootView)
  {
    // For a ContentControl or Page, the content's source info wins. It falls back to the root
    // view's own when the content is not a DependencyObject or has no source info.
    DependencyObject? child = rootView switch
    {
      ContentControl cc => cc.Content as DependencyObject,
      Page page => page.Content as DependencyObject,
      _ => null
    };

    return (child is not null ? VisualDiagnostics.GetXamlSourceInfo(child)?.SourceUri : null)
           ?? VisualDiagnostics.GetXamlSourceInfo(rootView)?.SourceUri;
  }

  [CanBeNull]
  private static Uri? LogAndReturnNull(object obj)
  {
    HotReloadAgent.LogWarning(Invariant($"Cannot resolve XAML source URI: unsupported object type '{obj.GetType().FullName}'"));
    return null;
  }
}
