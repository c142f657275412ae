namespace JetBrains.Rider.Model
{
  /// <summary>The keys of the custom attributes of runnable projects, by what they tell.</summary>
  public static class ProjectCustomProperties
  {
    public const Key StartUrl = Key.StartUrl;
    public const Key PortSetAutomatically = Key.PortSetAutomatically;
    public const Key XamarinAndroidApiLevel = Key.XamarinAndroidApiLevel;
    public const Key XamarinAndroidAssetsPrefix = Key.XamarinAndroidAssetsPrefix;
    public const Key XamarinAndroidResourcePrefix = Key.XamarinAndroidResourcePrefix;
    public const Key XamarinAndroidPackageId = Key.XamarinAndroidPackageId;
    public const Key XamarinAndroidManifestRelativePath = Key.XamarinAndroidManifestRelativePath;
  }
}
