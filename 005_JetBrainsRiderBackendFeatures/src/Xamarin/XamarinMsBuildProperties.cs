/*
 * Holds MSBuild property names as constants so that code shares one spelling. Each value is the
 * exact property name.
 */
namespace JetBrains.Rider.Backend.Features.Xamarin
{
  public static class XamarinMsBuildProperties
  {
    public const string CodesignKey = "CodesignKey";
    public const string CodesignProvision = "CodesignProvision";
    public const string CodesignExtraArgs = "CodesignExtraArgs";
    public const string EnableCodeSigning = "EnableCodeSigning";
    public const string MtouchFastDev = "MtouchFastDev";
    public const string MtouchExtraArgs = "MtouchExtraArgs";
    public const string MtouchLink = "MtouchLink";
    public const string MtouchDebug = "MtouchDebug";
    /// <summary>
    /// The value has a leading underscore that the constant's name lacks, so use the constant
    /// rather than retyping the name.
    /// </summary>
    public const string XamarinSdkRoot = "_XamarinSdkRoot";
    public const string MtouchArch = "MtouchArch";
    public const string IOSDebuggerPort = "IOSDebuggerPort";
    public const string IOSDebugOverWiFi = "IOSDebugOverWiFi";
    public const string DeviceSpecificBuild = "DeviceSpecificBuild";
    public const string AssemblyName = "AssemblyName";
    public const string UseXamMacFullFramework = "UseXamMacFullFramework";

    public const string ApplicationId = "ApplicationId";
    public const string SupportedOSPlatformVersion = "SupportedOSPlatformVersion";
  }
}
