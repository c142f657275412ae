/*
 * Wraps one DacDeployOptions instance and reads or writes its settings: boolean options through
 * reflection-backed DeployOption descriptors, excluded object types, selected option lists and
 * SQLCMD variable values. The factory methods produce a publish preset, plain DacFx defaults, or a
 * wrapper around an existing instance. Every setter changes the wrapped instance in place.
 * AsDacDeployOptions returns that same object, so a change made through either the wrapper or the
 * returned object is visible through the other.
 */
using System.Collections.ObjectModel;
using JetBrains.Rider.Sqlproj.Worker.Frontend.Generated;
using Microsoft.SqlServer.Dac;

namespace Rider.Sqlproj.Worker.Options;

public class DeploymentOptions(DacDeployOptions dacDeployOptions)
{
    public static DeploymentOptions CreateDefaultForPublish()
    {
        // The publish preset makes the target follow the project: objects, permissions and role
        // members absent from the source are dropped, and publishing is not blocked by platform
        // mismatch or blocking assemblies.
        var options = new DacDeployOptions
        {
            AllowDropBlockingAssemblies = true,
            AllowIncompatiblePlatform = true,
            DropObjectsNotInSource = true,
            DropPermissionsNotInSource = true,
            DropRoleMembersNotInSource = true,
            IgnoreKeywordCasing = false,
            IgnoreSemicolonBetweenStatements = false
        };

        return new DeploymentOptions(options);
    }

    /// <summary>
    /// A comparison starts from the DacFx defaults.
    /// </summary>
    public static DeploymentOptions CreateDefaultForCompare()
    {
        return new DeploymentOptions(new DacDeployOptions());
    }

    public static DeploymentOptions CreateFrom(DacDeployOptions dacDeployOptions)
    {
        return new DeploymentOptions(dacDeployOptions);
    }

    public DacDeployOptions AsDacDeployOptions()
    {
        return dacDeployOptions;
    }

    public bool GetPublishOptionValue(DeployOption<bool> option)
    {
        return option.GetValue(dacDeployOptions);
    }

    public void SetPublishOptionValue(DeployOption<bool> option, bool value)
    {
        option.SetValue(dacDeployOptions, value);
    }

    public bool IsObjectTypeExcluded(DeployObjectType objectType)
    {
        return objectType.IsExcluded(dacDeployOptions);
    }

    public void ExcludeOrIncludeObject(DeployObjectType objectType, bool exclude)
    {
        ObjectTypes.ExcludeOrIncludeObject(dacDeployOptions, objectType.Id, exclude);
    }

    public void SetSqlCmdVariables(IReadOnlyDictionary<string, string> sqlCmdVariables)
    {
        // Clearing first makes the stored variables equal the given dictionary, so variables from
        // an earlier call that are absent now are removed; an empty input leaves no variables at
        // all.
        dacDeployOptions.SqlCommandVariableValues.Clear();
        foreach (var variable in sqlCmdVariables)
        {
            dacDeployOptions.SqlCommandVariableValues[variable.Key] = variable.Value;
        }
    }

    public IReadOnlyDictionary<string, string> GetSqlCmdVariables()
    {
        // The wrapper blocks writes but does not copy, so it reflects later SetSqlCmdVariables
        // calls on this instance.
        return new ReadOnlyDictionary<string, string>(dacDeployOptions.SqlCommandVariableValues);
    }

    public void SetSelectedPublishOptions(IList<string> selectedPublishOptions)
    {
        // Every boolean option is overwritten, not just the listed ones: listed names become true
        // and all others false.
        DeployOptions.SetSelectedOptions(dacDeployOptions, selectedPublishOptions);
    }

    public void SetObjectsToExclude(IList<string> objectsToExclude)
    {
        ObjectTypes.SetExcludedObjects(dacDeployOptions, objectsToExclude);
    }

    /// <summary>
    /// These descriptors are shared and static, the same for every instance; read their values for
    /// this instance with GetPublishOptionValue.
    /// </summary>
    public IEnumerable<DeployOption<bool>> GetDeployOptions()
    {
        return DeployOptions.GetAll();
    }

    public IEnumerable<DeployObjectType> GetDeployObjectTypes()
    {
        return ObjectTypes.GetAll();
    }
}
