// Stand-in for the vendor platform's IWinFormsSavingTaskHost: what the Windows Forms designer host
// (Windows only) asks the IDE's side for while it saves a designed file: a background task shown for
// the lifetime of the save.
using JetBrains.Lifetimes;

namespace JetBrains.MelbeTra.Features.WinForms.Designer.Host.ExternalApi
{
  public interface IWinFormsSavingTaskHost
  {
    void RunBackgroundSave(Lifetime lifetime, string filename);
  }
}
