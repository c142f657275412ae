// Stand-in for the vendor platform's ScopeCategoryUIProvider: a category of template scopes as the
// options pages show it: its icon, caption, main scope and all its scopes.
using System.Collections.Generic;
using JetBrains.UI.Icons;

namespace JetBrains.MelbeTra.Feature.Services.LiveTemplates.Scope
{
  public abstract class ScopeCategoryUIProvider : IScopeCategoryUIProvider
  {
    protected ScopeCategoryUIProvider(IconId icon) { Icon = icon; }

    public IconId Icon { get; }

    /// <summary>The category's main scope, set when the category is created.</summary>
    public IMainScopePoint MainPoint { get; protected set; }

    public abstract string CategoryCaption { get; }

    public virtual IEnumerable<ITemplateScopePoint> BuildAllPoints()
    {
      if (MainPoint != null) yield return MainPoint;
    }
  }
}
