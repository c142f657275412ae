// Stand-in for the native ETW collector's command-line parameters.
namespace JetBrains.Etw.Param
{
  public interface ICollectorParam
  {
    string ToCommandLine();
  }
}
