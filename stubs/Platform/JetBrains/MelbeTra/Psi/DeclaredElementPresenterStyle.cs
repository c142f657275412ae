// Stand-in for the vendor platform's DeclaredElementPresenterStyle: what of an element its presentation shows.
namespace JetBrains.MelbeTra.Psi
{
  public record DeclaredElementPresenterStyle
  {
    public NameStyle ShowName { get; set; } = NameStyle.ShortName;
    public TypeContainerStyle ShowTypeContainer { get; set; }
    public MemberContainerStyle ShowMemberContainer { get; set; }
    public bool MemberContainerQualified { get; set; }
    public bool ShowParameterTypes { get; set; }
    public bool ShowParameterNames { get; set; }
    public TypeStyle ShowType { get; set; }
    public TypeParameterStyle ShowTypeParameters { get; set; }
    public bool ShowTypesQualified { get; set; }
    public int LengthLimit { get; set; }

    /// <summary>A copy of the style that shows, or hides, the types of the parameters.</summary>
    public DeclaredElementPresenterStyle WithShowParameterTypes(bool show)
    {
      var copy = (DeclaredElementPresenterStyle)MemberwiseClone();
      copy.ShowParameterTypes = show;
      return copy;
    }
  }
}
