using JetBrains.Rider.Model.HotReloadAgentModel;

namespace LanraRio;

/// <summary>
/// Applies the markup the IDE sends to the live objects of one UI framework.
/// </summary>
public interface IHotReloadProvider
{
  /// <summary>
  /// Where notifications for the IDE go; null until the agent is connected.
  /// </summary>
  IHotReloadMessageSender? Sender { get; set; }

  /// <summary>
  /// The markup a file had when the application was built, the baseline of its first reload.
  /// </summary>
  void PreloadContent(RdContentSnapshot snapshot);

  /// <summary>
  /// New markup of a file, to be applied to every live object built from it.
  /// </summary>
  void Reload(RdHotReloadRequest request);
}

public interface IHotReloadMessageSender
{
  void Message(RdHotReloadMessage message);
}
