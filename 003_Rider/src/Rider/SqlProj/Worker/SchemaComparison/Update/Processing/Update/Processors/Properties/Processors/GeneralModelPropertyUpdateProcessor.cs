/*
 * Default writer for model options that have no dedicated processor. It reads the option value by
 * reflection and turns it into a project property string according to the property's declared
 * type. String, nullable bool, nullable int and nullable short each have their own conversion, and
 * every other type is treated as an enum mapped through pair attributes. Each converter returns
 * null when there is nothing to write, and only a non-null change is logged.
 */
using System;
using System.Linq;
using System.Reflection;
using Microsoft.Data.Tools.Schema.SchemaModel;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Models.Changes;
using Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Processors.Interfaces;

namespace Rider.SqlProj.Worker.SchemaComparison.Update.Processing.Update.Processors.Properties.Processors
{
  internal class GeneralModelPropertyUpdateProcessor : IModelPropertyUpdateProcessor
  {
    public void Process(
      IModelElement modelElement,
      PropertyInfo property,
      ProjectUpdateContext context,
      ProcessingState processingState,
      SqlModelOptionsAttribute sqlModelOptionsAttribute,
      SqlModelOptions options)
    {
      SetProjectProperty change = null;
      // Type matching is exact, so a non-nullable bool or int property misses these branches and
      // falls through to the enum conversion.
      if (property.PropertyType == typeof(string))
      {
        change = ProcessStringProperty(processingState, property, sqlModelOptionsAttribute, options);
      }
      else if (property.PropertyType == typeof(bool?))
      {
        change = ProcessBoolProperty(processingState, property, sqlModelOptionsAttribute, options);
      }
      else if (property.PropertyType == typeof(int?))
      {
        change = ProcessIntProperty(processingState, property, sqlModelOptionsAttribute, options);
      }
      else if (property.PropertyType == typeof(short?))
      {
        change = ProcessShortProperty(processingState, property, sqlModelOptionsAttribute, options);
      }
      else
      {
        change = ProcessEnumProperty(processingState, property, sqlModelOptionsAttribute, options);
      }

      if (change == null)
      {
        return;
      }

      context.LogProjectChange(modelElement, change);
    }

    private static SetProjectProperty ProcessStringProperty(ProcessingState processingState, PropertyInfo propertyInfo, SqlModelOptionsAttribute attribute, SqlModelOptions options)
    {
      var stringValue = (string)propertyInfo.GetGetMethod().Invoke(options, null);

      // Null and empty strings write nothing, so an empty option leaves the project property as it
      // was.
      if (!string.IsNullOrEmpty(stringValue))
      {
        return processingState.SetProjectProperty(attribute.PropertyName, stringValue);
      }

      return null;
    }

    private static SetProjectProperty ProcessIntProperty(ProcessingState processingState, PropertyInfo propertyInfo, SqlModelOptionsAttribute attribute, SqlModelOptions options)
    {
      var optionValue = (int?)propertyInfo.GetGetMethod().Invoke(options, null);

      if (!optionValue.HasValue)
      {
        return null;
      }

      // Invariant culture keeps the digits culture-independent; for example, 1000 is written as
      // "1000" with no group separator on any locale.
      return processingState.SetProjectProperty(attribute.PropertyName, optionValue.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    private static SetProjectProperty ProcessShortProperty(ProcessingState processingState, PropertyInfo propertyInfo, SqlModelOptionsAttribute attribute, SqlModelOptions options)
    {
      var optionValue = (short?)propertyInfo.GetGetMethod().Invoke(options, null);

      if (!optionValue.HasValue)
      {
        return null;
      }

      // Same as the int case: a null value writes nothing and a value is written in invariant
      // form.
      return processingState.SetProjectProperty(attribute.PropertyName, optionValue.Value.ToString(System.Globalization.CultureInfo.InvariantCulture));
    }

    private static SetProjectProperty ProcessEnumProperty(ProcessingState processingState, PropertyInfo propertyInfo, SqlModelOptionsAttribute attribute, SqlModelOptions options)
    {
      // Pairs map the enum's text to the string written to the project; false means only
      // attributes declared directly on this property are read.
      var enumPairs = propertyInfo.GetCustomAttributes<SqlModelOptionsEnumPairAttribute>(false);

      // For an enum this is the member name; a null value becomes null and is skipped just below.
      var enumAsString = propertyInfo.GetGetMethod().Invoke(options, null)?.ToString();
      if (string.IsNullOrWhiteSpace(enumAsString))
      {
        return null;
      }

      // EnumString is matched ordinally, so case must match exactly, and a value with no matching
      // pair writes nothing.
      var enumPair = enumPairs.FirstOrDefault(x => x.EnumString.Equals(enumAsString, StringComparison.Ordinal));
      if (enumPair == null)
      {
        return null;
      }

      return processingState.SetProjectProperty(attribute.PropertyName, enumPair.PropertyName);
    }

    private static SetProjectProperty ProcessBoolProperty(ProcessingState processingState, PropertyInfo propertyInfo, SqlModelOptionsAttribute attribute, SqlModelOptions options)
    {
      var boolValue = (bool?)propertyInfo.GetGetMethod().Invoke(options, null);

      if (!boolValue.HasValue)
      {
        return null;
      }

      // Without the bool-specific attribute, bool.ToString writes "True" or "False".
      if (attribute is not SqlModelOptionsBoolAttribute sqlModelOptionsBoolAttribute)
      {
        return processingState.SetProjectProperty(attribute.PropertyName, boolValue.Value.ToString());
      }

      // With the attribute, it supplies the exact texts written for true and for false.
      var value = boolValue.Value ? sqlModelOptionsBoolAttribute.TrueValue : sqlModelOptionsBoolAttribute.FalseValue;
      return processingState.SetProjectProperty(attribute.PropertyName, value);
    }
  }
}
