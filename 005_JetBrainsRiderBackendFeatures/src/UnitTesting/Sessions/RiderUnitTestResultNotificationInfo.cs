using JetBrains.Rider.Model;

namespace JetBrains.Rider.Backend.Features.UnitTesting.Sessions
{
  /// <summary>
  /// Title, message and result status of a unit test notification.
  /// </summary>
  public record RiderUnitTestResultNotificationInfo(string Title, string Message, RdUnitTestResultStatus Status);
}
