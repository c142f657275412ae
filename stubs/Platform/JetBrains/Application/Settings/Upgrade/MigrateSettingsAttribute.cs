// Stand-in for the vendor platform's MigrateSettingsAttribute: marks a settings migration that
// the platform creates and runs when it loads settings.
using System;
using JetBrains.Application.Components;

namespace JetBrains.Application.Settings.Upgrade
{
  [AttributeUsage(AttributeTargets.Class)]
  public sealed class MigrateSettingsAttribute : ComponentAttribute
  {
    public MigrateSettingsAttribute() : base(JetBrains.Application.Parts.Instantiation.DemandAnyThreadSafe) { }
  }
}
