// Stand-in for the vendor platform's Windows declarations: the Windows API's BOOL.
namespace JetBrains.Interop.WinApi
{
  public struct BOOL
  {
    public int Value;

    public bool ToBool() => Value != 0;
  }
}
