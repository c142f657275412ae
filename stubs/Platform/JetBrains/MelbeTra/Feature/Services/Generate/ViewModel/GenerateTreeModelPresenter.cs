// Stand-in for the vendor platform's GenerateTreeModelPresenter: the text and icon of a generate element
// or group (the stand-in code model has no icons, so the image is an empty one).
using System.Collections.Generic;
using JetBrains.Application.UI.Controls.TreeView;
using JetBrains.Application.UI.Controls.Utils;
using JetBrains.Application.UI.TreeModels;
using JetBrains.MelbeTra.Psi;
using JetBrains.UI.Icons;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Feature.Services.Generate.ViewModel
{
  public class GenerateTreeModelPresenter
  {
    public GenerateTreeModelPresenter(PsiLanguageType language, IList<IGeneratorElement> elements)
    {
      Language = language;
      Elements = elements;
    }

    public PsiLanguageType Language { get; }
    public IList<IGeneratorElement> Elements { get; }

    public void UpdateItem(object value, TreeModelNode node, PresentableItem item, PresentationState state)
    {
      var element = (value as GeneratorDeclaredElement)?.DeclaredElement ?? value as IDeclaredElement;
      item.RichText = new RichText(element?.ShortName ?? value?.ToString());
      item.Images.Add((IconId) null);
    }
  }
}
