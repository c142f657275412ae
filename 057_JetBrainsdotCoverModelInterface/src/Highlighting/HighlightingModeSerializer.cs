/*
 * Converts the highlighting mode to and from its member name; text that fails Enum.TryParse yields
 * OnlyMarkers.
 */
namespace JetBrains.dotCover.Model.Interface.Highlighting;

public class HighlightingModeSerializer
{
    public static string Serialize(HighlightingMode source) => source.ToString();

    public static HighlightingMode ParseOrGetDefault(string source)
    {
        if (!Enum.TryParse(source, out HighlightingMode sliceType))
            return HighlightingMode.OnlyMarkers;

        return sliceType;
    }
}
