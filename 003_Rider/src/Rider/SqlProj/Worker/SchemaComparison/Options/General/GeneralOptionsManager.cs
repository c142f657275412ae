/*
 * Turns the settable boolean properties of the session's SqlDeploymentOptions into UI options and
 * then forces a few settings the schema compare needs. GeneralOptionsProvider finds a library
 * method by reflection, once per process, and asks it for the settable properties of the
 * deployment options type for the provider's platform. FillOptions drops blacklisted names, reads
 * each current value into an option, writes later changes back into the same SqlDeploymentOptions,
 * adds the options in name order and relays their changes through OptionChanged. Only after that
 * does it apply DoOptionsOverride, and all subscriptions end with the session lifetime.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema;
using Microsoft.Data.Tools.Schema.Sql.Deployment;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;
using Rider.SqlProj.Worker.Exceptions;
using Rider.SqlProj.Worker.Types;

// MelbeTra disable RedundantCast

namespace Rider.SqlProj.Worker.SchemaComparison.Options.General
{
  internal class GeneralOptionsManager : IOptionsManager
  {
    private readonly Lifetime mySchemaCompareSessionLifetime;
    
    private readonly SqlDeploymentOptions myOptions;
    private readonly IGeneralPropertyInfoProvider myGeneralPropertyInfoProvider;
    private readonly IGeneralOptionsBlackList myGeneralOptionsBlackList;
    
    private readonly Signal<Unit> myOptionsChangedSignal;
    public ISource<Unit> OptionChanged => myOptionsChangedSignal;
    
    private readonly GeneralOptionsProvider myGeneralOptionsProvider;

    public GeneralOptionsManager(SchemaCompareSessionLifetime schemaCompareSessionLifetime, 
      SchemaCompareDataModel schemaCompareDataModel, IGeneralPropertyInfoProvider generalPropertyInfoProvider,
      IGeneralOptionsBlackList generalOptionsBlackList)
    {
      mySchemaCompareSessionLifetime = schemaCompareSessionLifetime;
      
      myOptions = schemaCompareDataModel.Options;
      myGeneralPropertyInfoProvider = generalPropertyInfoProvider;
      myGeneralOptionsBlackList = generalOptionsBlackList;
      
      myOptionsChangedSignal = new Signal<Unit>();
      
      myGeneralOptionsProvider = new GeneralOptionsProvider(schemaCompareDataModel.DatabaseSchemaProvider);
    }

    public void FillOptions(RdSchemaCompareOptions options)
    {
      RetrieveGeneralOptions(options.GeneralOptions);
      // Runs after the values are read and writes to SqlDeploymentOptions directly, so an option
      // that has already been created keeps the value it had before the override;
      // RunDeploymentPlanExecutors, for example, would show its earlier value if it is listed.
      DoOptionsOverride();
    }

    private void RetrieveGeneralOptions(ICollection<RdSchemaCompareOption> generalOptions)
    {
      // Sorting with the default string comparer fixes the order in which options reach the
      // target; a later option with the same name replaces the earlier one.
      var temp = new SortedDictionary<string, RdSchemaCompareOption>();

      var properties = myGeneralOptionsProvider.GetDeployProperties(KnownTypes.SqlDeploymentOptions);
      RemoveBlackListedProperties(properties);

      foreach (var (propertyName, optionProperty) in properties)
      {
        var option = new RdSchemaCompareOption(propertyName, 
          myGeneralPropertyInfoProvider.GetPropertyFriendlyName(propertyName) ?? optionProperty.Name,
          myGeneralPropertyInfoProvider.GetPropertyUsage(propertyName));
        // Every property left after filtering must hold a bool: a value of another type makes this
        // unboxing cast throw InvalidCastException, and a null value throws
        // NullReferenceException.
        option.Value.Set((bool) optionProperty.GetValue(myOptions)!);
        // Each later change is written back by reflection into the shared SqlDeploymentOptions
        // until the session lifetime ends.
        option.Value.Change.Advise(mySchemaCompareSessionLifetime, value => optionProperty.SetValue(myOptions, value));
        temp[option.Name] = option;
      }
      
      FillDestination(temp, generalOptions);
    }

    private void RemoveBlackListedProperties(IDictionary<string, PropertyInfo> properties)
    {
      foreach (var blackListedName in myGeneralOptionsBlackList.GetBlackListedProperties())
      {
        properties.Remove(blackListedName);
      }
    }

    private void FillDestination(SortedDictionary<string, RdSchemaCompareOption> source, ICollection<RdSchemaCompareOption> target)
    {
      foreach (RdSchemaCompareOption value in source.Values)
      {
        target.Add(value);
        value.Value.Change.Advise(mySchemaCompareSessionLifetime, _ => myOptionsChangedSignal.Fire());
      }
    }
    
    private void DoOptionsOverride()
    {
      myOptions.RunDeploymentPlanExecutors = false;
      myOptions.ScriptDatabaseCollation = myOptions.ScriptDatabaseOptions;
      myOptions.ScriptDatabaseCompatibility = myOptions.ScriptDatabaseOptions;

      // FixDatabaseOptionScriptAlways
      // must come after all other changes to schema compare data model
      if (KnownTypes.Schema.SqlDatabaseOptions.IsAvailable())
      {
        // When ScriptDatabaseOptions is false, the database options object type is excluded from
        // the comparison, and when it is true the type is included again. For example, false gives
        // collation false, compatibility false and the type excluded. The whole step is skipped if
        // that type is not available.
        myOptions.AddOrRemoveExcludedObjectTypeForSchemaCompare(
          KnownTypes.Schema.SqlDatabaseOptions.GetUnderlyingType(), !myOptions.ScriptDatabaseOptions);
      }

      myOptions.AllowExistingModelErrors = true;
    }
  }

  internal class GeneralOptionsProvider
  {
    /// <summary>
    /// Resolved once in the static constructor; if the method is missing, the SqlProjectException
    /// surfaces as a TypeInitializationException on the first use of GeneralOptionsProvider.
    /// </summary>
    private static readonly MethodInfo ourGetSetableDeployProperties;

    private readonly object? mySqlPlatforms;
    private readonly DatabaseSchemaProvider myDatabaseSchemaProvider;

    static GeneralOptionsProvider()
    {
      /// <see cref="Microsoft.Data.Tools.Schema.Sql.CommandLine.CommandLineServices.GetSetableDeployProperties"/>
      ourGetSetableDeployProperties = FindGetSetableDeployPropertiesMethod();
    }

    public GeneralOptionsProvider(DatabaseSchemaProvider databaseSchemaProvider)
    {
      myDatabaseSchemaProvider = databaseSchemaProvider;
      mySqlPlatforms = GetSqlPlatforms();
    }

    public IDictionary<string, PropertyInfo> GetDeployProperties(Type type)
    {
      // The method is static, so Invoke gets a null target. Its result must be an
      // IDictionary<string, PropertyInfo> or the cast throws, and RemoveBlackListedProperties
      // later modifies that dictionary in place.
      var parameters = new[] {type, mySqlPlatforms};
      return (IDictionary<string, PropertyInfo>) ourGetSetableDeployProperties.Invoke(null, parameters);
    }

    private static MethodInfo FindGetSetableDeployPropertiesMethod()
    {
      // Searches public and non-public static methods and takes the first one with that name and
      // exactly two parameters; argument types are not checked, so a mismatch shows only when
      // Invoke runs.
      var result = typeof(Microsoft.Data.Tools.Schema.Sql.CommandLine.CommandLineServices)
        .GetMethods(BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Static)
        .FirstOrDefault(x => x.Name.Equals("GetSetableDeployProperties") && x.GetParameters().Length == 2);
      if (result == null)
      {
        throw new SqlProjectException("Could not get properties: method GetSetableDeployProperties was not found", null);
      }

      return result;
    }
    
    /// <summary>
    /// Looks Platform up on the provider's runtime type; GetProperty with only a name finds public
    /// properties only. The value, which may be null, is passed unchanged as the second argument to
    /// GetSetableDeployProperties, hence the object? field.
    /// </summary>
    private object GetSqlPlatforms()
    {
      // uses internal DatabaseSchemaProviderBase type 
      var platformProperty = myDatabaseSchemaProvider.GetType().GetProperty("Platform");
      if (platformProperty == null)
      {
        throw new SqlProjectException("Could not get properties: property Platform was not found", null);
      }
      return platformProperty.GetValue(myDatabaseSchemaProvider);
    }
  }
}
