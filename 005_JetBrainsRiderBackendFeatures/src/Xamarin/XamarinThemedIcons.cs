using JetBrains.Application.Icons.CompiledIconsCs;
using JetBrains.UI.Icons;

namespace JetBrains.Rider.Backend.Features.Xamarin
{
  /// <summary>
  /// The icons of the mobile platforms' archives (an Apple app, an iOS archive, an Android bundle and
  /// package, each small and large), one class each, with its id.
  /// </summary>
  public static class XamarinThemedIcons
  {
    public sealed class XamarinApple : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(XamarinApple));
    }

    public sealed class XamarinArchiveIos : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(XamarinArchiveIos));
    }

    public sealed class XamarinArchiveIos64 : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(XamarinArchiveIos64));
    }

    public sealed class XamarinArchiveAab : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(XamarinArchiveAab));
    }

    public sealed class XamarinArchiveAab64 : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(XamarinArchiveAab64));
    }

    public sealed class XamarinArchiveApk : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(XamarinArchiveApk));
    }

    public sealed class XamarinArchiveApk64 : CompiledIconCsClass
    {
      public static readonly IconId Id = new CompiledIconCsId(typeof(XamarinArchiveApk64));
    }
  }
}
