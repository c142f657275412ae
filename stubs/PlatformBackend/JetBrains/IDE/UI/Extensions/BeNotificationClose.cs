// Stand-in for the vendor platform's BeNotificationClose: whether the user may close a notification.
namespace JetBrains.IDE.UI.Extensions
{
  public enum BeNotificationClose
  {
    None
  }
}
