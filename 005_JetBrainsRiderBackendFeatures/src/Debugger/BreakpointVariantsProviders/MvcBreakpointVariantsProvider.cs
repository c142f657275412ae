/*
 * Offers breakpoint variants for Razor C# and Razor MVC files, registered for both languages: one
 * line breakpoint when the line lies within the document, none beyond it.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Feature.Services.Debugger;
using JetBrains.MelbeTra.Psi;
using JetBrains.MelbeTra.Psi.Modules;
using JetBrains.MelbeTra.Psi.Razor.CSharp;
using JetBrains.Util;
using JetBrains.MelbeTra.Psi.Razor.CSharp.Mvc;

namespace JetBrains.Rider.Backend.Features.Debugger.BreakpointVariantsProviders
{
  [Language(typeof(RazorCSharpLanguage))]
  [Language(typeof(RazorCSharpMvcLanguage))]
  public class MvcBreakpointVariantsProvider : IBreakpointVariantsProvider
  {
    public IEnumerable<IBreakpoint> GetBreakpointVariants(IProjectFile file, int line, ISolution solution)
    {
      var breakpoints = new List<IBreakpoint>();

      // Only the first PSI source file for the project file is checked; with none, the method
      // returns null rather than an empty list.
      var psiSourceFile = solution.PsiModules().GetPsiSourceFilesFor(file).FirstOrDefault();
      if (psiSourceFile == null)
        return null;
      
      var maxLine = psiSourceFile.Document.GetLineCount().ToInt32(System.Globalization.CultureInfo.InvariantCulture);

      if (line > maxLine)
        return breakpoints;
      
      breakpoints.Add(new LineBreakpoint((string) null));
      
      return breakpoints;
    }
    
    public IEnumerable<string> GetSupportedFileExtensions()
    {
      // Only the .cshtml extension is reported, whichever of the two languages matched.
      return new List<string> { ".cshtml" };
    }
  }
}
