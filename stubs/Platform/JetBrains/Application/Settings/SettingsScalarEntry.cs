// Stand-in for the vendor platform's SettingsScalarEntry: one entry of a settings key class.
using System.Reflection;

namespace JetBrains.Application.Settings
{
  public sealed class SettingsScalarEntry : SettingsEntry
  {
    public SettingsScalarEntry(MemberInfo member) { Member = member; }
    public MemberInfo Member { get; }
    public string LocalName => Member.Name;
    public object DefaultValue => Member.GetCustomAttribute<SettingsEntryAttribute>().DefaultValue;
    public override bool Equals(object obj) => obj is SettingsScalarEntry other && other.Member == Member;
    public override int GetHashCode() => Member.GetHashCode();
    public override string ToString() => Member.DeclaringType?.Name + "." + Member.Name;
  }
}
