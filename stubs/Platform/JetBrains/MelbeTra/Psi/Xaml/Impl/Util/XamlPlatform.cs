// Stand-in for the vendor platform's XamlPlatform: the XAML platforms that a project can build for.
using System;

namespace JetBrains.MelbeTra.Psi.Xaml.Impl.Util
{
  [Flags]
  public enum XamlPlatform
  {
    None = 0,
    WPF = 1 << 0,
    UWP = 1 << 1,
    MAUI = 1 << 2,
    Wpf = WPF,
    Avalonia = 1 << 3
  }
}
