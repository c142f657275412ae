// Stand-in for the vendor platform's IBreakpointVariantsProvider: a language's service that lists the
// breakpoints that a line of a file may get (null when it does not handle the file).
using System.Collections.Generic;
using JetBrains.ProjectModel;

namespace JetBrains.MelbeTra.Feature.Services.Debugger
{
  public interface IBreakpointVariantsProvider
  {
    IEnumerable<IBreakpoint> GetBreakpointVariants(IProjectFile file, int line, ISolution solution);
    IEnumerable<string> GetSupportedFileExtensions();
  }
}
