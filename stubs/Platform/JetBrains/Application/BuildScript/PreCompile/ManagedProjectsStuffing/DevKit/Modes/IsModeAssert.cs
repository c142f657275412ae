// Stand-in for the vendor build system's IsModeAssert: whether the build is a developer build with
// assertions on.
namespace JetBrains.Application.BuildScript.PreCompile.ManagedProjectsStuffing.DevKit.Modes
{
  public sealed class IsModeAssert
  {
    public IsModeAssert(bool isOn) { IsOn = isOn; }
    public bool IsOn { get; }
  }
}
