/*
 * Builds one boolean option per available object type, true when the type is not excluded from
 * schema compare, and splits the options into application-scoped and non-application-scoped lists
 * sorted by type name. Toggling an option updates the exclusion list on the session's
 * SqlDeploymentOptions through AddOrRemoveFromSchemaCompare; for the database options type it also
 * updates the three ScriptDatabase flags. Every option also fires OptionChanged when it changes,
 * and all subscriptions last for the schema compare session lifetime.
 */
using System;
using System.Collections.Generic;
using JetBrains.Collections.Viewable;
using JetBrains.Core;
using JetBrains.Lifetimes;
using JetBrains.Rd.Base;
using JetBrains.Rider.Model;
using Microsoft.Data.Tools.Schema;
using Microsoft.Data.Tools.Schema.Sql.Deployment;
using Microsoft.Data.Tools.Schema.Sql.SchemaModel;
using Microsoft.Data.Tools.Schema.Utilities.Sql.SchemaCompare.DataModel;
using Rider.SqlProj.Worker.SchemaComparison.Options.ObjectTypes.Description;
using Rider.SqlProj.Worker.Types;

// MelbeTra disable TailRecursiveCall

namespace Rider.SqlProj.Worker.SchemaComparison.Options.ObjectTypes
{
  internal class ObjectTypesOptionsManager : IOptionsManager
  {
    private readonly Lifetime mySchemaCompareSessionLifetime;
    
    private readonly SqlDeploymentOptions mySqlDeploymentOptions;
    private readonly DatabaseSchemaProvider myDatabaseSchemaProvider;
    private readonly IObjectTypesForOptionsProvider myObjectTypesForOptionsProvider;
    private readonly IObjectDescriptionProvider myObjectDescriptionProvider;

    private readonly Signal<Unit> myOptionsChangedSignal;
    public ISource<Unit> OptionChanged => myOptionsChangedSignal;
    
    public ObjectTypesOptionsManager(SchemaCompareDataModel dataModel, SchemaCompareSessionLifetime schemaCompareSessionLifetime, 
      IObjectTypesForOptionsProvider objectTypesForOptionsProvider, IObjectDescriptionProvider objectDescriptionProvider)
    {
      mySchemaCompareSessionLifetime = schemaCompareSessionLifetime;
      
      mySqlDeploymentOptions = dataModel.Options;
      myDatabaseSchemaProvider = dataModel.DatabaseSchemaProvider;
      myObjectTypesForOptionsProvider = objectTypesForOptionsProvider;
      myObjectDescriptionProvider = objectDescriptionProvider;
      myOptionsChangedSignal = new Signal<Unit>();
    }


    public void FillOptions(RdSchemaCompareOptions options)
    {
      RetrieveOptions(options.ApplicationScopedOptions, options.NonApplicationScopedOptions);
    }

    private void RetrieveOptions(ICollection<RdSchemaCompareOption> applicationScopedOptions, 
      ICollection<RdSchemaCompareOption> nonApplicationScopedOptions)
    {
      var tempApp = new SortedDictionary<string, RdSchemaCompareOption>();
      var tempNonApp = new SortedDictionary<string, RdSchemaCompareOption>();

      foreach (OptionalType optionalType in myObjectTypesForOptionsProvider.GetTypesToDisplay())
      {
        if (!optionalType.IsAvailable()) continue;

        var type = optionalType.GetUnderlyingType();
        // The option name is the type's short Name, which is also the sorting key, so two types
        // with the same short name in different namespaces would collide; the display text is the
        // plural folder name and may be null.
        var option = new RdSchemaCompareOption(type.Name, myObjectDescriptionProvider.GetPlural(type, myDatabaseSchemaProvider), null);
        // The option means included, the inverse of the excluded flag, so an excluded type starts
        // as false.
        option.Value.Set(!mySqlDeploymentOptions.IsObjectTypeExcludedForSchemaCompare(type));
        option.Value.Change.Advise(mySchemaCompareSessionLifetime, value => AddOrRemoveFromSchemaCompare(type, value));
        if (SqlSchemaModel.IsApplicationScoped(type))
        {
          tempApp[option.Name] = option;
        }
        else
        {
          tempNonApp[option.Name] = option;
        }
      }

      FillDestination(tempApp, applicationScopedOptions);
      FillDestination(tempNonApp, nonApplicationScopedOptions);
    }

    private void FillDestination(SortedDictionary<string, RdSchemaCompareOption> source, ICollection<RdSchemaCompareOption> target)
    {
      foreach (RdSchemaCompareOption value in source.Values)
      {
        target.Add(value);
        value.Value.Change.Advise(mySchemaCompareSessionLifetime, _ => myOptionsChangedSignal.Fire());
      }
    }

    /// <summary>
    /// Example: clearing the database options entry calls this with include false, which adds the
    /// type to the excluded list and sets ScriptDatabaseOptions, ScriptDatabaseCompatibility and
    /// ScriptDatabaseCollation to false; checking it again reverses all four. Any other type
    /// changes only its exclusion.
    /// </summary>
    private void AddOrRemoveFromSchemaCompare(Type type, bool include)
    {
      mySqlDeploymentOptions.AddOrRemoveExcludedObjectTypeForSchemaCompare(type, !include);
      if (!KnownTypes.Schema.SqlDatabaseOptions.Is(type))
      {
        return;
      }

      mySqlDeploymentOptions.ScriptDatabaseOptions = include;
      mySqlDeploymentOptions.ScriptDatabaseCompatibility = include;
      mySqlDeploymentOptions.ScriptDatabaseCollation = include;
    }
  }
}
