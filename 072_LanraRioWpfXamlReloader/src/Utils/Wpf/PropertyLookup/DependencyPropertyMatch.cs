using System.Windows;

namespace LanraRio.Wpf.XamlReloader.Utils.Wpf.PropertyLookup;

/// <summary>
/// Result of looking a dependency property up by name. Only a successful match tells the caller
/// that the property exists; only an exact match carries the property itself.
/// </summary>
internal abstract record DependencyPropertyMatch
{
  public static DependencyPropertyMatch None { get; } = new NoDependencyPropertyMatch();

  public abstract bool Success { get; }
}

internal sealed record NoDependencyPropertyMatch : DependencyPropertyMatch
{
  public override bool Success => false;
}

/// <summary>
/// The property object was found.
/// </summary>
internal sealed record ExactDependencyPropertyMatch(DependencyProperty Value) : DependencyPropertyMatch
{
  public override bool Success => true;
}

/// <summary>
/// The owner type declares a static DependencyProperty member for the name, but it was not read, so
/// the owner's static initialization has not run for this lookup.
/// </summary>
internal sealed record DeclaredDependencyPropertyMatch(System.Reflection.MemberInfo Member) : DependencyPropertyMatch
{
  public override bool Success => true;
}
