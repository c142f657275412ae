/*
 * Wraps a rule provider so that a failing or null result becomes an empty rule list, with the
 * error logged.
 */
using LanraRio.Wpf.XamlReloader.Preserving.Savers;
using LanraRio.Wpf.XamlReloader.Telemetry;
using System;
using System.Collections.Generic;
using System.Windows;

namespace LanraRio.Wpf.XamlReloader.Preserving.Tracking;

internal class SafeDirtyRuleProviderDecorator(IDirtyRuleProvider inner) : IDirtyRuleProvider
{
  private static readonly ILogger ourLogger = LoggerProvider.Create<SafeDirtyRuleProviderDecorator>();

  public IEnumerable<IDirtyPropertyRule> Get()
  {
    try
    {
      // Copying the results into a list here means exceptions thrown lazily by yield-based
      // providers are raised inside this try.
      return [.. inner.Get() ?? []];
    }
    catch (Exception e)
    {
      ourLogger.LogError(inner.GetType().Name + " failed to provide dirty rules", e);
      return [];
    }
  }
}
