/*
 * Defines the fixed set of counter providers that the monitoring settings know about. Each entry
 * pairs a provider name with a GUID that is parsed once, during static initialization.
 * MonitoringDefaultSettings uses the names as keys in both the Counters and CounterProvidersGuids
 * settings, so the two entries for a provider share one name.
 */
using System;
using DPA.Core.DataCollector;

namespace DPA.Monitoring.Common
{
  public static class CountersProviders
  {
    /// <summary>
    /// The only public provider. The others are internal to this assembly.
    /// </summary>
    public static readonly CountersProviderInfo SystemRuntimeProvider = new CountersProviderInfo("System.Runtime", Guid.Parse("49592c0f-5a05-516d-aa4b-a64e02026c89"));

    /// <summary>
    /// Guid.Parse runs while the class initializes, so a malformed literal here would throw the
    /// first time any member of CountersProviders is touched.
    /// </summary>
    internal static readonly CountersProviderInfo MicrosoftAspNetCoreHostingProvider =
      new CountersProviderInfo("Microsoft.AspNetCore.Hosting", Guid.Parse("9ded64a4-414c-5251-dcf7-1e4e20c15e70"));

    internal static readonly CountersProviderInfo MicrosoftAspNetCoreHttpConnectionsProvider =
      new CountersProviderInfo("Microsoft.AspNetCore.Http.Connections",
        Guid.Parse("c26fe4b6-8790-5d41-5900-0f2b6b74efaa"));

    /// <summary>
    /// This name uses hyphens where the others use dots. It is stored verbatim as a settings key,
    /// so it must stay exactly as written.
    /// </summary>
    internal static readonly CountersProviderInfo MicrosoftAspNetCoreServerKestrelProvider =
      new CountersProviderInfo("Microsoft-AspNetCore-Server-Kestrel", Guid.Parse("bdeb4676-a36e-5442-db99-4764e2326c7d"));

    internal static readonly CountersProviderInfo SystemNetHttpProvider =
      new CountersProviderInfo("System.Net.Http", Guid.Parse("d30b5633-7ef1-5485-b4e0-94979b102068"));

    internal static readonly CountersProviderInfo SystemNetNameResolutionProvider =
      new CountersProviderInfo("System.Net.NameResolution", Guid.Parse("4b326142-bfb5-5ed3-8585-7714181d14b0"));

    internal static readonly CountersProviderInfo SystemNetSecurityProvider =
      new CountersProviderInfo("System.Net.Security", Guid.Parse("7beee6b1-e3fa-5ddb-34be-1404ad0e2520"));

    internal static readonly CountersProviderInfo SystemNetSocketsProvider =
      new CountersProviderInfo("System.Net.Sockets", Guid.Parse("d5b2e7d4-b6ec-50ae-7cde-af89427ad21f"));

    internal static readonly CountersProviderInfo MicrosoftEntityFrameworkCoreProvider =
      new CountersProviderInfo("Microsoft.EntityFrameworkCore", Guid.Parse("4dfd3f7c-f8d1-5fed-538d-493454d9cc12"));
  }
}
