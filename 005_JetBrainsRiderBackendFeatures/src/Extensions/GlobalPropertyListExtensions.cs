/*
 * Appends name/value global properties to a list. Bool and int values are converted with ToString,
 * and a string value is skipped when it is null or empty.
 */
using System.Collections.Generic;
using JetBrains.Annotations;
using JetBrains.ProjectModel.Features.SolutionBuilders;

namespace JetBrains.Rider.Backend.Features.Extensions
{
  internal static class GlobalPropertyListExtensions
  {
    public static void AddNotEmptyProperty
      (this IList<GlobalProperty> list, string name, [CanBeNull] string value)
    {
      if (!string.IsNullOrEmpty(value))
        list.Add(new GlobalProperty(name, value));
    }

    public static void AddProperty
      (this IList<GlobalProperty> list, string name, [NotNull] string value)
    {
      list.Add(new GlobalProperty(name, value));
    }

    public static void AddProperty(this IList<GlobalProperty> list, string name, bool value)
    {
      // A bool is stored as "True" or "False", the output of bool.ToString.
      list.Add(new GlobalProperty(name, value.ToString()));
    }

    public static void AddProperty(this IList<GlobalProperty> list, string name, int value)
    {
      list.Add(new GlobalProperty(name, value.ToString()));
    }
  }
}
