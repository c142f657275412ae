/*
 * Exposes the protocol solution's ASP issues outdate timeout as a read-only property for the
 * outdate settings base class. The protocol property is adapted to IProperty under the given name,
 * then wrapped read-only for the lifetime.
 */
using System;
using DPA.Core.Presentation;
using JetBrains.Annotations;
using JetBrains.Collections.Viewable;
using JetBrains.DataFlow;
using JetBrains.DPA.Protocol.Core;
using JetBrains.Lifetimes;
using JetBrains.Platform.RdFramework.Util;

namespace JetBrains.DPA.Protocol.Backend.DpaSolutionScope
{
  [UsedImplicitly]
  public class BackendOutdateSettings : OutdateSettingsBase
  {
    public BackendOutdateSettings(DpaProtocolSolution solution, Lifetime lifetime)
    {
      AspIssuesOutdateTimeout = solution.AspIssuesOutdateTimeout.AsIProperty("AspIssuesOutdateTimeout").AsReadOnly(lifetime);
    }

    public override IReadonlyProperty<TimeSpan?> AspIssuesOutdateTimeout { get; }
  }
}
