/*
 * Offers breakpoint variants for a line of an ASP file: one plain line breakpoint when the line is
 * within the document, none past its end.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Debugger;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Asp;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Debugger.BreakpointVariantsProviders
{
  [Language(typeof(AspLanguage))]
  public class AspBreakpointVariantsProvider : IBreakpointVariantsProvider
  {
    public IEnumerable<IBreakpoint> GetBreakpointVariants(IProjectFile file, int line, ISolution solution)
    {
      var breakpoints = new List<IBreakpoint>();
    
      // Only the first PSI source file is used; with none, the method returns null rather than an
      // empty list.
      var psiFile = solution.PsiModules().GetPsiSourceFilesFor(file).FirstOrDefault();
      if (psiFile == null)
        return null;
      
      var maxLine = psiFile.Document.GetLineCount().ToInt32(CultureInfo.InvariantCulture);

      // A line equal to the line count still passes; only larger lines yield an empty list.
      if (line > maxLine)
        return breakpoints;

      breakpoints.Add(new LineBreakpoint((string) null));
      
      return breakpoints;
    }

    public IEnumerable<string> GetSupportedFileExtensions()
    {
      return AspProjectFileType.Instance.Extensions.ToList();
    }
  }
}
