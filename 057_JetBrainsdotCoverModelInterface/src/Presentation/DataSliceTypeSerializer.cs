/*
 * Converts the data slice type to and from its member name; text that fails Enum.TryParse yields
 * AllTests.
 */
namespace JetBrains.dotCover.Model.Interface.Presentation;

public static class DataSliceTypeSerializer
{
    public static string Serialize(DataSliceType source) => source.ToString();

    public static DataSliceType ParseOrGetDefault(string source)
    {
        if (!Enum.TryParse(source, out DataSliceType sliceType))
            return DataSliceType.AllTests;

        return sliceType;
    }
}
