using System.Windows;

namespace LanraRio.Wpf.XamlReloader.Utils.Resources;

internal static class ResourceDictionaryExtensions
{
    /// <summary>
    /// Empties the dictionary's own entries and its merged dictionaries.
    /// </summary>
    public static void ClearAll(this ResourceDictionary resources)
    {
        resources.Clear();
        resources.MergedDictionaries.Clear();
    }
}
