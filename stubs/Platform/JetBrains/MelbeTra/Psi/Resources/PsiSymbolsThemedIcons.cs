// Stand-in for the vendor platform's PsiSymbolsThemedIcons: the icons of the code model's symbols
// (the icons a caller names are added here as it comes in).
namespace JetBrains.MelbeTra.Psi.Resources
{
  /// <summary>
  /// Each nested class here declares only its Id, made from its own type, and no image of its own,
  /// unlike the platform's themed icons, which each show a picture of their kind of symbol.
  /// </summary>
  public static class PsiSymbolsThemedIcons
  {
    public sealed class Class : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Class));
    }

    public sealed class Const : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Const));
    }

    public sealed class Delegate : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Delegate));
    }

    public sealed class Enum : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Enum));
    }

    public sealed class EnumMember : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(EnumMember));
    }

    public sealed class Event : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Event));
    }

    public sealed class ExtensionMethod : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(ExtensionMethod));
    }

    public sealed class Field : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Field));
    }

    public sealed class Interface : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Interface));
    }

    public sealed class Keyword : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Keyword));
    }

    public sealed class LocalConst : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(LocalConst));
    }

    public sealed class Namespace : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Namespace));
    }

    public sealed class Method : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Method));
    }

    public sealed class Operator : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Operator));
    }

    public sealed class Parameter : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Parameter));
    }

    public sealed class Property : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Property));
    }

    public sealed class Reference : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Reference));
    }

    public sealed class Struct : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Struct));
    }

    public sealed class Typeparameter : JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsClass
    {
      public static readonly JetBrains.UI.Icons.IconId Id = new JetBrains.Application.Icons.CompiledIconsCs.CompiledIconCsId(typeof(Typeparameter));
    }
  }
}
