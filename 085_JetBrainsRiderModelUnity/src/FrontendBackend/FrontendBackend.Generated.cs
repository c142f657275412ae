#pragma warning disable 108 // new keyword hiding
#pragma warning disable 162 // unreachable code detected
#pragma warning disable 214 // conversion to *
#pragma warning disable 067 // unused event
// MelbeTra disable EmptyNamespace
// MelbeTra disable InconsistentNaming
// MelbeTra disable AccessToStaticMemberViaDerivedType
// MelbeTra disable PossibleInterfaceMemberAmbiguity
// MelbeTra disable MemberHidesStaticFromOuterClass
// MelbeTra disable UseNameofExpression
// MelbeTra disable SuggestVarOrType_Elsewhere
// MelbeTra disable RedundantNameQualifier
namespace JetBrains.Rider.Model.Unity.FrontendBackend
{
  #pragma warning disable 1591
  /// <summary>
  /// Every enum here is sent by ordinal, so add new members only at the end.
  /// </summary>
  public enum FetchingMode
  {
    Auto,
    Manual,
  }
  
  public enum ProfilerGutterMarkRenderSettings
  {
    Default,
    Minimized,
  }
  
  public enum RdUrtCompilationMode
  {
    Compute,
    Hardware,
  }
  
  public enum ShaderVariantInteractionOrigin
  {
    Widget,
    CodeVision,
    QuickFix,
  }
  #pragma warning restore 1591
}
