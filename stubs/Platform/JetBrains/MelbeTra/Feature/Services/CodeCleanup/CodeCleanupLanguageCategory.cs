// Stand-in for the vendor platform's language of a code cleanup step: its name and its place among the languages.
namespace JetBrains.MelbeTra.Feature.Services.CodeCleanup
{
  public sealed class CodeCleanupLanguageCategory
  {
    public CodeCleanupLanguageCategory(string displayName, int orderNum)
    {
      DisplayName = displayName;
      OrderNum = orderNum;
    }

    public string DisplayName { get; }
    public int OrderNum { get; }
  }
}
