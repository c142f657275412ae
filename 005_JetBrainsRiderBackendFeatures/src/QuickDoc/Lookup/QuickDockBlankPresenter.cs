/*
 * Presenter that shows an empty title and text under the id "Blank". It cannot resolve or
 * navigate, so those members throw NotSupportedException.
 */
using System;
using JetBrains.MelbeTra.Feature.Services.QuickDoc;
using JetBrains.MelbeTra.Psi;

namespace JetBrains.Rider.Backend.Features.QuickDoc.Lookup
{
  public class QuickDockBlankPresenter : IQuickDocPresenter
{
        /// <summary>
        /// This property is expression-bodied, so each read of Instance creates a new presenter.
        /// </summary>
        public static QuickDockBlankPresenter Instance => new();

        public QuickDocTitleAndText GetHtml(PsiLanguageType presentationLanguage)
        {
            return QuickDocTitleAndText.Empty;
        }

        public string GetId()
        {
            return "Blank";
        }

        public IQuickDocPresenter Resolve(string id)
        {
            throw new NotSupportedException();
        }

        public void OpenInEditor(string navigationId = "")
        {
            throw new NotSupportedException();
        }

        public void ReadMore(string navigationId = "")
        {
            throw new NotSupportedException();
        }
    }
}
