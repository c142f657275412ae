using System;
using System.Reflection;

namespace LanraRio.Wpf.XamlReloader.Loading;

/// <summary>
/// Interface for loading XAML content as it would be provided by the framework through 
/// <see cref="System.Windows.Markup.XamlReader" />.
/// </summary>
public interface IXamlLoader {
  /// <summary>
  /// Loads (and updates) XAML content.
  /// </summary>
  /// <param name="localAssembly">The assembly containing the XAML and its dependencies</param>
  object Load(string xaml, Uri sourceUri, Assembly localAssembly, object target = null,
    params IXamlLoadInterceptor[] interceptors);
}
