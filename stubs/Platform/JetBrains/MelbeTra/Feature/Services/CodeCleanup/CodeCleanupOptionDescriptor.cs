// Stand-in for the vendor platform's CodeCleanupOptionDescriptor: an option of the code cleanup's profiles, by name,
// with the language and the group of the step it sets.
namespace JetBrains.MelbeTra.Feature.Services.CodeCleanup
{
  public class CodeCleanupOptionDescriptor
  {
    public static readonly CodeCleanupLanguageCategory JavaScriptCategory = new CodeCleanupLanguageCategory("JavaScript", 30);
    public static readonly CodeCleanupLanguageCategory TypeScriptCategory = new CodeCleanupLanguageCategory("TypeScript", 31);

    public CodeCleanupOptionDescriptor(string name, CodeCleanupLanguageCategory languageCategory = null, string cleanupGroup = "")
    {
      Name = name;
      LanguageCategory = languageCategory;
      CleanupGroup = cleanupGroup;
    }

    public string Name { get; }
    public CodeCleanupLanguageCategory LanguageCategory { get; }
    public string CleanupGroup { get; }
  }

  public class CodeCleanupOptionDescriptor<T> : CodeCleanupOptionDescriptor
  {
    public CodeCleanupOptionDescriptor(string name) : base(name) { }
  }
}
