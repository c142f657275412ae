// Stand-in for the performance profiler's user-interface texts that its IDE parts read, each with its
// own name as its text.
namespace JetBrains.DotTrace.DataStructures.Resources
{
  public static class UIResources
  {
    public static string OpenSnapshotDialog_SupportedFilesDescription => nameof(OpenSnapshotDialog_SupportedFilesDescription);
    public static string OpenSnapshotDialog_Title => nameof(OpenSnapshotDialog_Title);
    public static string RiderIntegrationPresentableName => nameof(RiderIntegrationPresentableName);
    public static string RiderUnity_CantDetectUnityPathText => nameof(RiderUnity_CantDetectUnityPathText);
    public static string RiderUnity_Profile_Caption => nameof(RiderUnity_Profile_Caption);
    public static string RiderUnity_UnityVersionIsNotSupported => nameof(RiderUnity_UnityVersionIsNotSupported);
    public static string RiderUnity_UnityVersionIsUnknown => nameof(RiderUnity_UnityVersionIsUnknown);
  }
}
