/*
 * Supplies the "XamarinFormsSdk" value for project templates by picking a package version string
 * from the "TargetAndroidAPI" template parameter. Newer Android API versions get newer strings,
 * and an unknown or missing API gets the latest one.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.Rider.Backend.Features.ProjectModel.ProjectTemplates;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.ProjectModel.Xamarin.Templates
{
  [ShellComponent]  
  public class XamarinFormsSdkVersionAutoParameter : IProjectTemplateAutoParameter
  {
    public const string Latest = "5.0.0.2012";

    public string Name => "XamarinFormsSdk";

    public string GetValue(FileSystemPath directory, Dictionary<string, string> parameters)
    {
      // GetValueSafe avoids a lookup exception when the parameter is absent.
      var api = AndroidApiInfo.FindByApiLevel(parameters.GetValueSafe("TargetAndroidAPI"));

      if (api == null)
        return Latest;

      // The checks run from the highest threshold down, so the first match wins; for example, an
      // API version of 9.0 fails the 10.0 check and returns "4.8.0.1821".
      if (api.Version >= new System.Version(10, 0)) // Android 10 Q
        return Latest;

      if (api.Version >= new System.Version(9, 0)) // Android Pie
        return "4.8.0.1821";

      if (api.Version >= new System.Version(8, 1)) // Android Oreo
        return "4.4.0.991640";

      // Any API version below 8.1 falls through to the oldest string.
      return "3.3.0.967583";
    }
  }
}
