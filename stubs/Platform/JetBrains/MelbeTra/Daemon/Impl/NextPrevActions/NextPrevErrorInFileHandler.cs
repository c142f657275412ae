// Stand-in for the vendor platform's NextPrevErrorInFileHandler: the next or previous error of the
// active editor's file (a host: the code model's stand-in finds no error in a file).
using JetBrains.Application.DataContext;
using JetBrains.Lifetimes;
using JetBrains.MelbeTra.Psi;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Daemon.Impl.NextPrevActions
{
  public class NextPrevErrorInFileHandler : NextPrevHandler
  {
    public NextPrevErrorInFileHandler(Lifetime lifetime, ISolution solution, IDataContext dataContext, bool isNext) : base(isNext) { }

    public override bool FindTarget(out IPsiSourceFile sourceFile, out int offset, out string message)
    {
      sourceFile = null;
      offset = -1;
      message = null;
      return false;
    }
  }
}
