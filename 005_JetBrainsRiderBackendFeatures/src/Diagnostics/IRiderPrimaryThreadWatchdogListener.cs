using System;

namespace JetBrains.Rider.Backend.Features.Diagnostics;

/// <summary>
/// Notified when the primary thread stalls and when it recovers.
/// </summary>
public interface IRiderPrimaryThreadWatchdogListener {
  bool IsEnabled { get; }

  /// <summary>
  /// Is guaranteed to be followed by <see cref="PrimaryThreadResponded"/>.
  /// </summary>
  void PrimaryThreadDoesNotRespondWithin(TimeSpan delta);

  void PrimaryThreadResponded();
}
