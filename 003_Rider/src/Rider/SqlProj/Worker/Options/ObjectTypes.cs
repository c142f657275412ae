/*
 * Describes DacFx deployment settings through reflection so they can be listed, shown and edited
 * by name. DeployObjectType wraps one field of the ObjectType enum together with its display name,
 * and DeployOption<T> wraps one DacDeployOptions property and reads or writes it on whatever
 * instance is passed in. DeployOptions builds a table of every public bool property of
 * DacDeployOptions once, in its static constructor, keyed by property name, and its lookups and
 * bulk updates go through that table.
 */
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Reflection;
using Microsoft.SqlServer.Dac;

namespace Rider.Sqlproj.Worker.Options;

public class DeployObjectType
{
    public DeployObjectType(FieldInfo fieldInfo)
    {
        Id = fieldInfo.Name;
        // A field without a DisplayAttribute gets an empty display name rather than null.
        DisplayName = fieldInfo.GetCustomAttribute<DisplayAttribute>()?.GetName() ?? string.Empty;
        // Enum members are static fields, so the target is null; the boxed value is unboxed to
        // ObjectType, which requires the field to belong to that enum.
        Value = (ObjectType)fieldInfo.GetValue(null)!;
    }

    public string Id { get; }
    public string DisplayName { get; }
    public ObjectType Value { get; }

    public bool IsExcluded(DacDeployOptions options)
    {
        // A null exclusion list means no object type is excluded.
        return options.ExcludeObjectTypes != null && options.ExcludeObjectTypes.Contains(Value);
    }
}

public class DeployOption<T>
{
    private readonly PropertyInfo _propertyInfo;

    public DeployOption(PropertyInfo propertyInfo)
    {
        _propertyInfo = propertyInfo;
        Id = propertyInfo.Name;
        Description = GetDescription(propertyInfo);
        DisplayName = GetDisplayName(propertyInfo);
    }

    public string Id { get; }
    public string Description { get; }
    public string DisplayName { get; }

    public T GetValue(DacDeployOptions options)
    {
        // The cast requires T to match the property type; the DeployOptions table only pairs bool
        // properties with T = bool.
        return (T)_propertyInfo.GetValue(options)!;
    }

    public void SetValue(DacDeployOptions options, T value)
    {
        _propertyInfo.SetValue(options, value);
    }

    private static string GetDescription(PropertyInfo propertyInfo)
    {
        // Only the first DescriptionAttribute is used, and an empty string stands in when there is
        // none.
        return propertyInfo.GetCustomAttributes<DescriptionAttribute>().FirstOrDefault()?.Description ?? string.Empty;
    }

    private static string GetDisplayName(PropertyInfo propertyInfo)
    {
        return propertyInfo.GetCustomAttributes<DisplayNameAttribute>().FirstOrDefault()?.DisplayName ?? string.Empty;
    }
}

public static class DeployOptions
{
    /// <summary>
    /// Written only by the static constructor and read afterwards; the key is the DacDeployOptions
    /// property name.
    /// </summary>
    private static readonly Dictionary<string, DeployOption<bool>> OurOptions = new();
    
    static DeployOptions()
    {
        foreach (var propertyInfo in typeof(DacDeployOptions).GetProperties())
        {
            // Only bool properties become options; properties of any other type are skipped.
            if (propertyInfo.PropertyType != typeof(bool))
                continue;
            
            var publishOption = new DeployOption<bool>(propertyInfo);
            OurOptions[publishOption.Id] = publishOption;
        }
    }

    public static IEnumerable<DeployOption<bool>> GetAll()
    {
        return OurOptions.Values;
    }

    public static bool GetOptionValue(string optionId, DacDeployOptions options)
    {
        // The dictionary indexer throws KeyNotFoundException for an unknown option id.
        return OurOptions[optionId].GetValue(options);
    }

    public static void SetOptionValue(string optionId, DacDeployOptions options, bool value)
    {
        OurOptions[optionId].SetValue(options, value);
    }

    public static void SetSelectedOptions(DacDeployOptions options, IList<string> selectedOptions)
    {
        // Duplicates collapse in the set, and names that match no option are ignored. Example:
        // selecting only "DropObjectsNotInSource" sets that property true and every other bool
        // property false.
        var selectedTable = selectedOptions.ToHashSet();
        foreach (var publishOption in GetAll())
        {
            publishOption.SetValue(options, selectedTable.Contains(publishOption.Id));
        }
    }
}
