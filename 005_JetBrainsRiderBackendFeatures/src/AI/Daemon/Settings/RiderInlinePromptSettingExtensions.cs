/*
 * Holds an expression that selects the Enabled entry, for binding it as a live setting.
 */
using System;
using System.Linq.Expressions;

namespace JetBrains.Rider.Backend.Features.AI.Daemon.Settings;

public class RiderInlinePromptSettingExtensions
{
  public static Expression<Func<RiderInlinePromptSettings, bool>> Enabled =
    settings => settings.Enabled;
}
