/*
 * Supplies a display name and a usage text for schema-compare option properties. Each incoming
 * name is first mapped through a fixed table of renamed properties. The friendly name then comes
 * from a local override table when one exists, and otherwise from CommandLineServices. The usage
 * text always comes from CommandLineServices.
 */
using System.Collections.Generic;
using Microsoft.Data.Tools.Schema.Sql.CommandLine;
using Rider.SqlProj.Worker.SchemaComparison.Options.General;
using Rider.SqlProj.Worker.Resources;
using Rider.SqlProj.Worker.SchemaComparison.Options.ObjectTypes;

namespace Rider.SqlProj.Worker.SchemaComparison.Options.General
{
  internal class GeneralPropertyInfoProvider : IGeneralPropertyInfoProvider
  {
    /// <summary>
    /// Maps an old property name to its current spelling; lookups are ordinal and case-sensitive,
    /// so only the exact old spelling is translated.
    /// </summary>
    private readonly Dictionary<string, string> myChangedPropertyNames = new()
    {
      { "NoAlterStatementsToChangeCLRTypes", "NoAlterStatementsToChangeClrTypes" },
    };
    
    /// <summary>
    /// Local display names that take the place of the CommandLineServices name.
    /// </summary>
    private readonly Dictionary<string, string> myPropertyFriendlyNameOverride = new()
    {
      { "IncludeCompositeObjects", Strings.SqlProj_SchemaCompare_Option_IncludeCompositeObjects },
    };
    
    /// <summary>
    /// Example: "NoAlterStatementsToChangeCLRTypes" becomes "NoAlterStatementsToChangeClrTypes",
    /// has no override, and is passed to GetDeployPropertyFriendlyName; "IncludeCompositeObjects"
    /// returns the localized override. A null name makes the dictionary lookup throw
    /// ArgumentNullException.
    /// </summary>
    public string GetPropertyFriendlyName(string propertyName)
    {
      var actualPropertyName = GetActualPropertyName(propertyName);
      
      if (!myPropertyFriendlyNameOverride.ContainsKey(actualPropertyName)) 
        return CommandLineServices.GetDeployPropertyFriendlyName(actualPropertyName);
      
      return myPropertyFriendlyNameOverride[actualPropertyName];
    }

    public string GetPropertyUsage(string propertyName)
      => CommandLineServices.GetDeployPropertyUsage(GetActualPropertyName(propertyName));

    /// <summary>
    /// Names not in the rename table come back unchanged.
    /// </summary>
    private string GetActualPropertyName(string oldPropertyName)
    {
      if (!WasPropertyNameChanged(oldPropertyName)) 
        return oldPropertyName;

      return myChangedPropertyNames[oldPropertyName];
    }

    private bool WasPropertyNameChanged(string propertyName) 
      => myChangedPropertyNames.ContainsKey(propertyName);
  }
}
