/*
 * Provides two checks for ignoring compiler visibility attributes. A field qualifies when its name
 * parses as a primary-constructor field name, and a value reference qualifies when it implements
 * the IIgnoreDotnetCompilerVisibilityAttributes marker interface.
 */
using Mono.Debugging.Client.Values.Render;
using Mono.Debugging.Evaluation;
using Mono.Debugging.MetadataLite.API;

namespace Mono.Debugging.Backend.Values.ValueReferences;

public static class IgnoreDotnetCompilerVisibilityAttributesUtils
{
  public static bool IgnoreDotnetVisibilityAttributes(this IMetadataFieldLite field) =>
    DotNetCompilerNamingUtil.TryExtractPrimaryCtorFieldName(field.Name, out _);

  public static bool IgnoreDotnetVisibilityAttributes(this IValueReference valueReference) =>
    valueReference is IIgnoreDotnetCompilerVisibilityAttributes;
}
