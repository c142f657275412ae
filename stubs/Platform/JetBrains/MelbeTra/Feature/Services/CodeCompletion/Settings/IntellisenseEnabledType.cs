// Stand-in for the vendor platform's IntellisenseEnabledType: whether the code completion runs, and
// where.
namespace JetBrains.MelbeTra.Feature.Services.CodeCompletion.Settings
{
  public enum IntellisenseEnabledType
  {
    Enabled,
    DISABLED_FOR_BACKGROUND,
    Disabled
  }
}
