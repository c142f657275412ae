/*
 * Holds the settings for the Azure Artifacts credential provider as a mutable bag with defaults
 * that callers can overwrite, and it has no logic of its own. Most switches default to true, but
 * PII logging defaults to false. Host and prefix lists start as empty arrays rather than null.
 * Nullable members stay unset until assigned.
 */
using Microsoft.Artifacts.Authentication;

using System;
using System.Runtime.InteropServices;

using JetBrains.Annotations;
using JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Azure.Session;

namespace JetBrains.Rider.Backend.Features.NuGet.CredentialProvider.Azure.Configuration;

public class AzureProviderConfig
{
  public bool EnableSessionTokenCache { get; set; } = true;
  public bool EnableWindowsIntegratedAuthentication { get; set; } = true;
  /// <summary>
  /// Defaults to 90 seconds.
  /// </summary>
  public TimeSpan DeviceFlowTimeout { get; set; } = TimeSpan.FromSeconds(90);

  public string[] SupportedHosts { get; set; } = Array.Empty<string>();
  public string[] PpeHosts { get; set; } = Array.Empty<string>();

  [CanBeNull]
  public string? LogPath { get; set; }
  public bool EnablePiiLogging { get; set; }

  /// <summary>
  /// Null leaves the dialog decision unforced, which differs from an explicit false.
  /// </summary>
  public bool? ForceCanShowDialog { get; set; }

  public TimeSpan? SessionTime { get; set; }
  public VstsTokenType? TokenType { get; set; }

  [CanBeNull]
  public string? BuildTaskAccessToken { get; set; }

  public string[] BuildTaskUriPrefixes { get; set; } = Array.Empty<string>();

  [CanBeNull]
  public Uri? MsalAuthority { get; set; }

  public string MsalLoginHint { get; set; } = string.Empty;
  public bool EnableMsalFileCache { get; set; } = true;

  /// <summary>
  /// Starts at the MSAL cache library's default location.
  /// </summary>
  public string MsalFileCacheLocation { get; set; } = MsalCache.DefaultMsalCacheLocation;

  [CanBeNull]
  public string? EndpointCredentials { get; set; }
  [CanBeNull]
  public string? BuildTaskExternalEndpoints { get; set; }

  /// <summary>
  /// Broker use defaults to true only when running on Windows.
  /// </summary>
  public bool MsalAllowBroker { get; set; } = RuntimeInformation.IsOSPlatform(OSPlatform.Windows);
  /// <summary>
  /// IntPtr.Zero means no parent window handle is supplied.
  /// </summary>
  public IntPtr MsalBrokerWindow { get; set; } = IntPtr.Zero;
}
