/*
 * Maps the constant names of T to their int values, so code can look a constant up by its name
 * string and fail loudly when that name is not defined. The static constructor fills the map once
 * for each closed T from Enum.GetValues and Enum.GetName. GetValue throws an exception naming both
 * the constant and the enum when the name is absent.
 */
using System;
using System.Collections.Generic;
using Rider.SqlProj.Worker.Extensions;
using Rider.SqlProj.Worker.Startup.ToolsLoading;

namespace Rider.SqlProj.Worker.Unsafe.Utils;

public static class UnsafeEnum<T>
    where T : Enum
{
    private static readonly Dictionary<string, int> ourNameToValueMap = new();

    static UnsafeEnum()
    {
        foreach (var value in Enum.GetValues(typeof(T)))
        {
            var name = Enum.GetName(typeof(T), value);
            
            if (name != null)
            {
                ourNameToValueMap[name] = Convert.ToInt32(value);
            }
        }
    }

    public static int GetValue(string name)
    {
        if (!ourNameToValueMap.ContainsKey(name))
        {
            throw new Exception($"Constant = {name} is missing in the enum: {typeof(T).Name}");
        }

        return ourNameToValueMap[name];
    }
}
