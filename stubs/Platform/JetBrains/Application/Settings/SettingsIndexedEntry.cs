// Stand-in for the vendor platform's SettingsIndexedEntry: one indexed entry of a settings key class.
using System.Reflection;

namespace JetBrains.Application.Settings
{
  public sealed class SettingsIndexedEntry : SettingsEntry
  {
    public SettingsIndexedEntry(MemberInfo member) { Member = member; }
    public MemberInfo Member { get; }
    public override bool Equals(object obj) => obj is SettingsIndexedEntry other && other.Member == Member;
    public override int GetHashCode() => Member.GetHashCode();
    public override string ToString() => Member.DeclaringType?.Name + "." + Member.Name;
  }
}
