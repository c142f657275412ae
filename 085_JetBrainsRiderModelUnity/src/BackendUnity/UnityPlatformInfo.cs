// MelbeTra disable StringLiteralTypo
// MelbeTra disable LocalizableElement

using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;

#pragma warning disable 1591

namespace JetBrains.Rider.Model.Unity.BackendUnity
{
  /// <summary>
  /// Immutable description of the active build target plus two string lists; equality and hashing
  /// look at list contents rather than list references.
  /// </summary>
  public sealed class UnityPlatformInfo : IPrintable, IEquatable<UnityPlatformInfo>
  {
    [NotNull] public string ActiveBuildTarget { get; private set; }
    /// <summary>
    /// The constructor stores the caller's list objects as given, so changing a list after
    /// construction changes this object's equality and hash; the private setter only blocks
    /// reassigning the property.
    /// </summary>
    [NotNull] public List<string> InstalledModules { get; private set; }
    [NotNull] public List<string> BuildTargetGroupsWithIcons { get; private set; }
    public UnityPlatformInfo([NotNull] string activeBuildTarget, [NotNull] List<string> installedModules, [NotNull] List<string> buildTargetGroupsWithIcons)
    {
      // All three arguments are checked before any property is set, so a failed construction
      // leaves no half-filled object.
      if (activeBuildTarget == null) throw new System.ArgumentNullException("activeBuildTarget");
      if (installedModules == null) throw new System.ArgumentNullException("installedModules");
      if (buildTargetGroupsWithIcons == null) throw new System.ArgumentNullException("buildTargetGroupsWithIcons");
      ActiveBuildTarget = activeBuildTarget;
      InstalledModules = installedModules;
      BuildTargetGroupsWithIcons = buildTargetGroupsWithIcons;
    }
    
    public void Deconstruct([NotNull] out string activeBuildTarget, [NotNull] out List<string> installedModules, [NotNull] out List<string> buildTargetGroupsWithIcons)
    {activeBuildTarget = ActiveBuildTarget; installedModules = InstalledModules; buildTargetGroupsWithIcons = BuildTargetGroupsWithIcons; 
    }
    public override bool Equals(object obj)
    {
      if (obj == null) return false;
      if (ReferenceEquals(this, obj)) return true;
      // An exact runtime type match is required before the typed Equals is used.
      if (obj.GetType() != this.GetType()) return false;
      return Equals((UnityPlatformInfo) obj);
    }
    
    public bool Equals(UnityPlatformInfo other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      // SequenceEqual compares element by element in order, so ["a", "b"] and ["b", "a"] make two
      // instances unequal even with the same members.
      return 
        ActiveBuildTarget == other.ActiveBuildTarget &&
        InstalledModules.SequenceEqual(other.InstalledModules) && 
        BuildTargetGroupsWithIcons.SequenceEqual(other.BuildTargetGroupsWithIcons);
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Each part is folded in with the multiply-by-31 scheme; unchecked lets the running value
        // wrap on overflow instead of throwing.
        hash = hash * 31 + ActiveBuildTarget.GetHashCode();
        hash = hash * 31 + InstalledModules.ContentHashCode();
        hash = hash * 31 + BuildTargetGroupsWithIcons.ContentHashCode();
        return hash;
      }
    }
    public void Print(PrettyPrinter printer)
    {
      printer.Println("UnityPlatformInfo (");
      using (printer.IndentCookie())
      {
        
        printer.Print("activeBuildTarget = "); ActiveBuildTarget.PrintEx(printer); printer.Println();
        // The lists are printed through PrintEx rather than their own ToString, so their contents
        // appear in the output.
        printer.Print("installedModules = "); InstalledModules.PrintEx(printer); printer.Println();
        printer.Print("buildTargetGroupsWithIcons = "); BuildTargetGroupsWithIcons.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    public static CtxReadDelegate<UnityPlatformInfo> Read = (ctx, reader) =>
    {
      // Read order must mirror Write: build target string first, then installed modules, then the
      // icon groups; swapping the two list reads would silently exchange their contents.
      string activeBuildTarget = reader.ReadString();
      var installedModules = ReadStringList(ctx, reader);
      var buildTargetGroupsWithIcons = ReadStringList(ctx, reader);
      // The constructor's null checks also apply to decoded values.
      return new UnityPlatformInfo(activeBuildTarget, installedModules, buildTargetGroupsWithIcons);
    };
    
    public static CtxWriteDelegate<UnityPlatformInfo> Write = (ctx, writer, value) =>
    {
      // The target string is written directly, while each list goes through WriteStringList, which
      // uses the list serializer built from SerializersEx.List.
      writer.Write(value.ActiveBuildTarget);
      WriteStringList(ctx, writer, value.InstalledModules);
      WriteStringList(ctx, writer, value.BuildTargetGroupsWithIcons);
    };
    /// <summary>
    /// These fields are declared after Read and Write, but those lambdas look them up only when
    /// invoked, and by then static initialization has already set them.
    /// </summary>
    public static CtxReadDelegate<List<string>> ReadStringList = Rd.Impl.SerializersEx.List(Serializers.ReadString);
    public static CtxWriteDelegate<List<string>> WriteStringList = Rd.Impl.SerializersEx.List(Serializers.WriteString);
  }
}
#pragma warning restore 1591
