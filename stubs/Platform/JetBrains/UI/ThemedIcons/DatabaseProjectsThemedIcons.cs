// Stand-in for the vendor platform's DatabaseProjectsThemedIcons: the ids of the icons of database
// projects' file templates, one class each.
namespace JetBrains.UI.ThemedIcons
{
  public static class DatabaseProjectsThemedIcons
  {
    public sealed class TemplateDatabaseFile : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(TemplateDatabaseFile));
    }

    public sealed class TemplatePublishDatabaseFile : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(TemplatePublishDatabaseFile));
    }
  }
}
