/*
 * Converts publish settings to and from a DacFx DacProfile. LoadFrom reads a profile file, and
 * FromPublishParameters builds settings from frontend parameters on top of the publish defaults.
 * ToDacProfile and Save write the settings back out. Blank targets become null on load, so callers
 * only need to test for null.
 */
using Microsoft.SqlServer.Dac;
using Rider.Sqlproj.Worker.Options;

namespace Rider.Sqlproj.Worker.Publish;

internal class PublishProfile
{
  public PublishProfile(string? targetConnectionString,
                        string? targetDatabase,
                        DeploymentOptions deployOptions)
  {
    TargetConnectionString = targetConnectionString;
    TargetDatabase = targetDatabase;
    DeployOptions = deployOptions;
  }
  
  public string? TargetConnectionString { get; }
  public string? TargetDatabase { get; }
  public DeploymentOptions DeployOptions { get; }
  
  public static PublishProfile LoadFrom(string path)
  {
    var dacProfile = DacProfile.Load(path);
    var deployOptions = DeploymentOptions.CreateFrom(dacProfile.DeployOptions);
    // A whitespace-only connection string or database name in the file counts as absent. For
    // example, a profile with an empty target database gives TargetDatabase null.
    return new PublishProfile(
        targetConnectionString: string.IsNullOrWhiteSpace(dacProfile.TargetConnectionString) ? null : dacProfile.TargetConnectionString,
        targetDatabase: string.IsNullOrWhiteSpace(dacProfile.TargetDatabaseName) ? null : dacProfile.TargetDatabaseName,
        deployOptions: deployOptions);
  }
  
  public static PublishProfile FromPublishParameters(PublishParameters publishParameters, bool erasePassword = false)
  {
    // Starts from the publish defaults, then applies the selected options, the exclusions and the
    // SQLCMD variables, in that order.
    var deployOptions = DeploymentOptions.CreateDefaultForPublish();
    deployOptions.SetSelectedPublishOptions(publishParameters.SelectedOptions);
    deployOptions.SetObjectsToExclude(publishParameters.ExcludedObjects);
    deployOptions.SetSqlCmdVariables(publishParameters.SqlCmdVariables);
    return new PublishProfile(
        targetConnectionString: erasePassword ? publishParameters.ConnectionString.ErasePassword().AsString() : publishParameters.ConnectionString.AsString(),
        targetDatabase: publishParameters.DatabaseName,
        deployOptions: deployOptions);
  }

  public DacProfile ToDacProfile()
  {
    return new DacProfile
    {
      TargetConnectionString = TargetConnectionString,
      TargetDatabaseName = TargetDatabase,
      DeployOptions = DeployOptions.AsDacDeployOptions()
    };
  }
  
  public void Save(string location)
  {
    var dacProfile = ToDacProfile();
    
    dacProfile.Save(location);
  }
}
