// Stand-in for the vendor platform's DeclaredElementPresenterTextStyles: the text style of each kind of
// part of an element's presentation; frozen, it no longer changes.
using System;
using System.Collections.Generic;
using JetBrains.UI.RichText;

namespace JetBrains.MelbeTra.Psi
{
  public sealed class DeclaredElementPresenterTextStyles
  {
    private readonly Dictionary<DeclaredElementPresentationPartKind, TextStyle> myStyles = new Dictionary<DeclaredElementPresentationPartKind, TextStyle>();
    private bool myFrozen;

    public TextStyle this[DeclaredElementPresentationPartKind kind]
    {
      get => myStyles.TryGetValue(kind, out var style) ? style : TextStyle.Default;
      set
      {
        if (myFrozen) throw new InvalidOperationException("The text styles are frozen");
        myStyles[kind] = value;
      }
    }

    /// <summary>The styles of the parameter information's signatures (the IDE's theme chooses them).</summary>
    public static DeclaredElementPresenterTextStyles ParameterInfo { get; set; } = new DeclaredElementPresenterTextStyles();

    public DeclaredElementPresenterTextStyles SetStyle(DeclaredElementPresentationPartKind kind, TextStyle style)
    {
      this[kind] = style;
      return this;
    }

    public DeclaredElementPresenterTextStyles Freeze()
    {
      myFrozen = true;
      return this;
    }
  }
}
