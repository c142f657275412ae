using System;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.Detect
{
  /// <summary>
  /// One installed Xamarin SDK: its name (Android, iOS, Mac), version, folder and kind of install.
  /// </summary>
  public sealed class XamarinSdk
  {
    public XamarinSdk(string name, Version version, VirtualFileSystemPath directory, XamarinSdkType type)
    {
      Name = name;
      Version = version;
      Directory = directory;
      Type = type;
    }

    public string Name { get; }
    public Version Version { get; }
    public VirtualFileSystemPath Directory { get; }
    public XamarinSdkType Type { get; }
  }
}
