// Stand-in for the vendor platform's CommonContextActions: the group of the context actions that are
// common to all languages.
namespace JetBrains.MelbeTra.Feature.Services.ContextActions
{
  public static class CommonContextActions
  {
  }
}
