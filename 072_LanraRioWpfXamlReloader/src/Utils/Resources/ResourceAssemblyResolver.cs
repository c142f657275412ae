using System;
using System.Linq;
using System.Reflection;
using System.Windows;

namespace LanraRio.Wpf.XamlReloader.Utils.Resources;

/// <summary>
/// Finds the assembly that resource markup belongs to, which may be a library rather than the
/// assembly of the object it is loaded into.
/// </summary>
internal static class ResourceAssemblyResolver
{
    /// <summary>
    /// The assembly named by the source URI wins when it is loaded; then a dictionary with code
    /// behind belongs to its own class's assembly; the application's assembly is the last resort.
    /// </summary>
    public static Assembly Resolve(ResourceDictionary target, Uri sourceUri)
    {
        if (PackUriParser.TryParse(sourceUri?.OriginalString) is { } location
            && AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => string.Equals(a.GetName().Name, location.AssemblyName, StringComparison.OrdinalIgnoreCase)) is { } named)
            return named;

        if (target.GetType() != typeof(ResourceDictionary))
            return target.GetType().Assembly;

        return Assembly.GetEntryAssembly() ?? target.GetType().Assembly;
    }
}
