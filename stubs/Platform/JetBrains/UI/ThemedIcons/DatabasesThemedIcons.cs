// Stand-in for the vendor platform's DatabasesThemedIcons: the ids of the database tools' icons of
// SQL objects, one class each.
namespace JetBrains.UI.ThemedIcons
{
  public static class DatabasesThemedIcons
  {
    public sealed class SqlTable : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(SqlTable));
    }

    public sealed class SqlView : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(SqlView));
    }

    public sealed class SqlFunction : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(SqlFunction));
    }
  }
}
