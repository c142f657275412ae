/*
 * Reads the key and value from either extra property class of a custom target, so callers need not
 * know which class they hold.
 */
using System;
using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.SolutionBuilder.Extensions
{
  internal static class CustomTargetExtraPropertyBaseExtensions
  {
    public static string GetKey(this CustomTargetExtraPropertyBase propertyBase)
    {
      switch (propertyBase)
      {
        case CustomTargetExtraProperty property:
          return property.Key;
        case CustomTargetExtraPropertySecured property:
          return property.Key;
        default:
          // Any other subclass throws ArgumentException naming its type; a null property fails in
          // GetType instead.
          throw new ArgumentException("Unexpected property class: " + propertyBase.GetType().Name);
      }
    }
    
    public static string GetValue(this CustomTargetExtraPropertyBase propertyBase)
    {
      switch (propertyBase)
      {
        case CustomTargetExtraProperty property:
          return property.Value;
        case CustomTargetExtraPropertySecured property:
          // The secured property wraps its value; Contents gives the plain string.
          return property.Value.Contents;
        default:
          throw new ArgumentException("Unexpected property class: " + propertyBase.GetType().Name);
      }
    }
  }
}
