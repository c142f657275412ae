/*
 * Each guid is computed from its name the first time its class is used, through TraceEvent's rule
 * for naming event sources, so a name and its guid cannot drift apart. Nothing else in these
 * classes runs.
 */
using System;
using Microsoft.Diagnostics.Tracing.Session;

namespace DPA.Monitoring.Counters.CountersProviders
{
  // The event sources whose counters the monitoring can collect: each by its name and the id the
  // runtime gives an event source of that name.

  public static class SystemRuntimeProvider
  {
    /// <summary>
    /// A const, so it can serve where compile-time constants are required, such as in attribute
    /// arguments.
    /// </summary>
    public const string ProviderName = "System.Runtime";
    /// <summary>
    /// GetEventSourceGuidFromName derives the guid from the name text, so any change to a name,
    /// such as a hyphen in place of a dot, gives a different guid.
    /// </summary>
    public static readonly Guid ProviderGuid = TraceEventProviders.GetEventSourceGuidFromName(ProviderName);
  }

  public static class MicrosoftAspNetCoreHostingProvider
  {
    public const string ProviderName = "Microsoft.AspNetCore.Hosting";
    public static readonly Guid ProviderGuid = TraceEventProviders.GetEventSourceGuidFromName(ProviderName);
  }

  public static class MicrosoftAspNetCoreHttpConnectionsProvider
  {
    public const string ProviderName = "Microsoft.AspNetCore.Http.Connections";
    public static readonly Guid ProviderGuid = TraceEventProviders.GetEventSourceGuidFromName(ProviderName);
  }

  public static class MicrosoftAspNetCoreServerKestrelProvider
  {
    /// <summary>
    /// This name uses hyphens where the others use dots, and the guid follows the name as written.
    /// </summary>
    public const string ProviderName = "Microsoft-AspNetCore-Server-Kestrel";
    public static readonly Guid ProviderGuid = TraceEventProviders.GetEventSourceGuidFromName(ProviderName);
  }

  public static class SystemNetHttpProvider
  {
    public const string ProviderName = "System.Net.Http";
    public static readonly Guid ProviderGuid = TraceEventProviders.GetEventSourceGuidFromName(ProviderName);
  }

  public static class SystemNetNameResolutionProvider
  {
    public const string ProviderName = "System.Net.NameResolution";
    public static readonly Guid ProviderGuid = TraceEventProviders.GetEventSourceGuidFromName(ProviderName);
  }

  public static class SystemNetSecurityProvider
  {
    public const string ProviderName = "System.Net.Security";
    public static readonly Guid ProviderGuid = TraceEventProviders.GetEventSourceGuidFromName(ProviderName);
  }

  public static class SystemNetSocketsProvider
  {
    public const string ProviderName = "System.Net.Sockets";
    public static readonly Guid ProviderGuid = TraceEventProviders.GetEventSourceGuidFromName(ProviderName);
  }

  public static class MicrosoftEntityFrameworkCoreProvider
  {
    public const string ProviderName = "Microsoft.EntityFrameworkCore";
    public static readonly Guid ProviderGuid = TraceEventProviders.GetEventSourceGuidFromName(ProviderName);
  }
}
