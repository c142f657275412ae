namespace JetBrains.Rider.Backend.Features.DeploymentHost.DeploymentProviders.Uwp
{
  /// <summary>
  /// The recipe of a Windows app's layout that its build writes; its deployment tells of what it
  /// does with messages.
  /// </summary>
  public class AppxRecipe
  {
    /// <summary>A message of the deployment of a recipe's layout.</summary>
    public class Message
    {
      public enum MessageKind
      {
        Warning
      }

      public Message(string text, MessageKind kind)
      {
        Text = text;
        Kind = kind;
      }

      public string Text { get; }
      public MessageKind Kind { get; }
    }
  }
}
