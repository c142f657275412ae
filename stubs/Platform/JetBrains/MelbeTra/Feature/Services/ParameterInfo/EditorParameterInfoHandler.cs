// Stand-in for the vendor platform's EditorParameterInfoHandler: the parameter information of an
// editor at an offset. The stand-in code model holds each document's text and does no language
// analysis, so no language gives a parameter information context and no handler is created.
using System;
using JetBrains.Collections.Viewable;
using JetBrains.Application.SynchronizationPoint;
using JetBrains.DocumentModel;
using JetBrains.Lifetimes;
using JetBrains.ProjectModel;
using JetBrains.MelbeTra.Psi;
using JetBrains.TextControl;

namespace JetBrains.MelbeTra.Feature.Services.ParameterInfo
{
  public class EditorParameterInfoHandler : IParameterInfoProvider
  {
    private EditorParameterInfoHandler(ITextControl textControl) { TextControl = textControl; }

    public ITextControl TextControl { get; }

    /// <summary>The parameter information context at the editor's caret, as the language gives it.</summary>
    public IViewableProperty<IParameterInfoContext> ParameterInfoContext { get; } = new ViewableProperty<IParameterInfoContext>();

    /// <summary>Whether a language of the document can give a parameter information context.</summary>
    public static bool CanCreateContextFast(ISolution solution, IDocument document, LanguageManager languageManager) => false;

    /// <summary>Creates the handler for the editor at the offset (or its caret when the offset is
    /// invalid) and hands it on; calls onNoHandler when none can be created.</summary>
    public static void DoWithHandler(Lifetime lifetime, ISolution solution, ITextControl textControl, DocumentOffset offset,
      char typedChar, Action<IParameterInfoProvider> doWithHandler, SynchronizationPoints synchronizationPoints,
      Action onNoHandler)
    {
      if (CanCreateContextFast(solution, textControl.Document, LanguageManager.Instance))
        doWithHandler(new EditorParameterInfoHandler(textControl));
      else
        onNoHandler?.Invoke();
    }
  }
}
