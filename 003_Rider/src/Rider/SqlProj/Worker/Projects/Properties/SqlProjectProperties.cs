/*
 * Stores project properties as raw strings by name and parses them into nullable typed values on
 * read. Every typed getter returns null both when the property is missing and when its text does
 * not parse, so callers cannot tell those two cases apart. The target platform is derived from the
 * "DSP" property, and GetDsp turns that platform back into a name.
 */
using Microsoft.Data.Tools.Schema.SchemaModel;
using Rider.Sqlproj.Worker.Extensions;
using Rider.Sqlproj.Worker.Utils;

namespace Rider.Sqlproj.Worker.Projects.Properties;

public class SqlProjectProperties
{
    private readonly Dictionary<string, string> _properties = new Dictionary<string, string>();

    public SqlPlatforms? GetTargetPlatform()
    {
        var dsp = GetProperty("DSP");
        // A missing "DSP" property yields a null platform without calling the mapper.
        return dsp == null ? null : SqlPlatformsUtils.DatabaseSchemaProviderToSqlPlatform(dsp);
    }

    public string? GetDsp()
    {
        var platform = GetTargetPlatform();

        return platform == null ? null : SqlPlatformsUtil.GetSqlPlatformName(platform.Value, false);
    }

    public string? GetProperty(string name)
    {
        return _properties.GetValueOrDefault(name);
    }

    public T? GetEnumProperty<T>(string name) where T : struct, Enum
    {
        var rawValue = GetProperty(name);
        return ToEnumNullable<T>(rawValue);
    }

    public bool? GetBooleanProperty(string name)
    {
        var rawValue = GetProperty(name);
        return ToBooleanNullable(rawValue);
    }

    public int? GetIntProperty(string name)
    {
        var rawValue = GetProperty(name);
        return ToIntNullable(rawValue);
    }

    public short? GetShortProperty(string name)
    {
        var rawValue = GetProperty(name);
        return ToShortNullable(rawValue);
    }

    public void SetProperty(string name, string value)
    {
        // An existing value is overwritten; the last write wins.
        _properties[name] = value;
    }

    private static bool? ToBooleanNullable(string? value)
    {
        if (value == null)
            return null;
        // bool.TryParse accepts "true" or "false" in any letter case; text such as "1" or "yes"
        // yields null.
        return bool.TryParse(value, out var result) ? result : null;
    }

    private static T? ToEnumNullable<T>(string? value) where T : struct, Enum
    {
        if (value == null)
            return null;
        // Enum.TryParse also accepts numeric text, so "5" parses even if no member has that value.
        return Enum.TryParse<T>(value, out var result) ? result : null;
    }

    private static int? ToIntNullable(string? value)
    {
        if (value == null)
            return null;
        return int.TryParse(value, out var result) ? result : null;
    }

    private static short? ToShortNullable(string? value)
    {
        if (value == null)
            return null;
        // Text outside the range -32768 to 32767, for example "40000", fails to parse and yields
        // null.
        return short.TryParse(value, out var result) ? result : null;
    }
}
