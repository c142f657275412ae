/*
 * Shell-wide component that names the MSBuild properties the project model should read for Xamarin
 * and Apple or Android projects, such as code signing, mtouch settings, debugger port, assembly
 * name and application id.
 */
using System.Collections.Generic;
using JetBrains.Application;
using JetBrains.ProjectModel.Properties;

namespace JetBrains.Rider.Backend.Features.Xamarin;

[ShellComponent]
public class XamarinProjectPropertiesRequest : IProjectPropertiesRequest
{
    /// <summary>
    /// A new array is built on each access.
    /// </summary>
    public IEnumerable<string> RequestedProperties =>
        new[]
        {
            "CodesignKey",
            "MtouchFastDev",
            "MtouchExtraArgs",
            "MtouchArch",
            "MtouchLink",
            "_XamarinSdkRoot",
            "IOSDebuggerPort",
            "IOSDebugOverWiFi",
            "AssemblyName",
            "DeviceSpecificBuild",
            "UseXamMacFullFramework",
            "ApplicationId",
            "SupportedOSPlatformVersion"
        };
}
