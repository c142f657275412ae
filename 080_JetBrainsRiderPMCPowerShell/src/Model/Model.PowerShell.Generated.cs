#pragma warning disable 1591
using System.Linq;
using JetBrains.Collections;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Util;

namespace JetBrains.Rider.PMC.PowerShell.Model {

/// <summary>
/// <p>Package action information for PowerShell.</p>
/// </summary>
public class PackageActionInputData : PowerShellInputData {
  /// <summary>
  /// <p>Package Id.</p>
  /// </summary>
  [JetBrains.Annotations.NotNull] public string Id { get; private set; }
  /// <summary>
  /// <p>Project to install/uninstall/update package of.</p>
  /// </summary>
  [JetBrains.Annotations.NotNull] public string ProjectName { get; private set; }
  /// <summary>
  /// <p>Package Version.</p>
  /// </summary>
  [JetBrains.Annotations.NotNull] public string Version { get; private set; }
  /// <summary>
  /// <p>Package Source.</p>
  /// </summary>
  [JetBrains.Annotations.NotNull] public string Source { get; private set; }
  /// <summary>
  /// Like the two flags after it, this is sent as a plain bool directly after Source, so its
  /// position in Read and Write must not move.
  /// </summary>
  public bool WhatIf { get; private set; }
  public bool IncludePrerelease { get; private set; }
  /// <summary>
  /// <p>Skips resolution of package dependencies during installation or update.</p>
  /// </summary>
  public bool IgnoreDependencies { get; private set; }
  /// <summary>
  /// <p>Specifies an action to take when there is a file conflict during install.</p>
  /// </summary>
  [JetBrains.Annotations.CanBeNull] public RdFileConflictAction? FileConflictAction { get; private set; }
  /// <summary>
  /// <p>Describes how to resolve package dependency during install.</p>
  /// </summary>
  [JetBrains.Annotations.CanBeNull] public RdDependencyBehavior? DependencyVersion { get; private set; }
  
  /// <summary>
  /// Throws ArgumentNullException if any of the four strings is null, before any property is
  /// assigned. Empty strings are accepted, and both nullable enums may be null. Read also builds
  /// instances through here, so a null string from the reader fails at this point.
  /// </summary>
  public PackageActionInputData ([JetBrains.Annotations.NotNull] string id, [JetBrains.Annotations.NotNull] string projectName, [JetBrains.Annotations.NotNull] string version, [JetBrains.Annotations.NotNull] string source, bool whatIf, bool includePrerelease, bool ignoreDependencies, [JetBrains.Annotations.CanBeNull] RdFileConflictAction? fileConflictAction, [JetBrains.Annotations.CanBeNull] RdDependencyBehavior? dependencyVersion) {
    if (id == null) throw new System.ArgumentNullException("id");
    if (projectName == null) throw new System.ArgumentNullException("projectName");
    if (version == null) throw new System.ArgumentNullException("version");
    if (source == null) throw new System.ArgumentNullException("source");
    Id = id;
    ProjectName = projectName;
    Version = version;
    Source = source;
    WhatIf = whatIf;
    IncludePrerelease = includePrerelease;
    IgnoreDependencies = ignoreDependencies;
    FileConflictAction = fileConflictAction;
    DependencyVersion = dependencyVersion;
  }
  /// <summary>
  /// Compares all nine fields, with strings compared ordinally by ==. This overload does not
  /// compare runtime types, so a base instance compared here against a
  /// PackageActionInputData_Unknown holding the same values returns true, unlike Equals(object).
  /// </summary>
  public bool Equals(PackageActionInputData other) {
    if (other == null) return false;
    if ((object) this == (object) other) return true;
    // Each nullable enum counts as equal when both sides are null or both hold the same value. For
    // example, a null FileConflictAction against a set one makes the whole result false.
    return Id == other.Id && ProjectName == other.ProjectName && Version == other.Version && Source == other.Source && WhatIf == other.WhatIf && IncludePrerelease == other.IncludePrerelease && IgnoreDependencies == other.IgnoreDependencies && ((FileConflictAction == null && other.FileConflictAction == null) || (FileConflictAction != null && other.FileConflictAction != null && FileConflictAction == other.FileConflictAction)) && ((DependencyVersion == null && other.DependencyVersion == null) || (DependencyVersion != null && other.DependencyVersion != null && DependencyVersion == other.DependencyVersion));
  }
  
  public override bool Equals(object obj) {
    if (obj == null) return false;
    if ((object) this == obj) return true;
    // The exact runtime type must match. Through this overload a PackageActionInputData and a
    // PackageActionInputData_Unknown are never equal, even with identical fields, which keeps the
    // comparison symmetric with the derived override.
    if (obj.GetType() != GetType()) return false;
    return Equals((PackageActionInputData) obj);
  }
  
  public override int GetHashCode() {
    // Each step computes hash*31 + field hash, in field order, and unchecked lets the products
    // wrap on overflow instead of throwing. For example, if Id hashed to 2 and ProjectName to 3,
    // the first two steps give 0*31+2=2 and then 2*31+3=65.
    unchecked {
      var hash = 0;
      hash = hash * 31 + Id.GetHashCode();
      hash = hash * 31 + ProjectName.GetHashCode();
      hash = hash * 31 + Version.GetHashCode();
      hash = hash * 31 + Source.GetHashCode();
      hash = hash * 31 + WhatIf.GetHashCode();
      hash = hash * 31 + IncludePrerelease.GetHashCode();
      hash = hash * 31 + IgnoreDependencies.GetHashCode();
      // A null enum contributes 0, so two instances whose enums are both null hash alike, matching
      // Equals.
      hash = hash * 31 + (FileConflictAction == null ? 0 : FileConflictAction.Value.GetHashCode());
      hash = hash * 31 + (DependencyVersion == null ? 0 : DependencyVersion.Value.GetHashCode());
      return hash;
    }
  }
  /// <summary>
  /// This is virtual so the sealed subtype can print its own header while the field lines stay the
  /// same. Each field goes on its own "name = value" line inside an indented block, and the closing
  /// parenthesis comes last.
  /// </summary>
  public virtual void Print(PrettyPrinter printer) {
    printer.Println("PackageActionInputData (");
    // The extra indentation applies only inside this using block, so the closing parenthesis
    // prints at the outer level.
    using (printer.IndentCookie()) {
      printer.Print("id = "); Id.PrintEx(printer); printer.Println();
      printer.Print("projectName = "); ProjectName.PrintEx(printer); printer.Println();
      printer.Print("version = "); Version.PrintEx(printer); printer.Println();
      printer.Print("source = "); Source.PrintEx(printer); printer.Println();
      printer.Print("whatIf = "); WhatIf.PrintEx(printer); printer.Println();
      printer.Print("includePrerelease = "); IncludePrerelease.PrintEx(printer); printer.Println();
      printer.Print("ignoreDependencies = "); IgnoreDependencies.PrintEx(printer); printer.Println();
      printer.Print("fileConflictAction = "); FileConflictAction.PrintEx(printer); printer.Println();
      printer.Print("dependencyVersion = "); DependencyVersion.PrintEx(printer); printer.Println();
    }
    printer.Print(")");
  }
  /// <summary>
  /// ToString builds its text through Print, so any change to Print changes ToString as well.
  /// </summary>
  public override string ToString() {
    var printer = new SingleLinePrettyPrinter();
    Print(printer);
    return printer.ToString();
  }
  /// <summary>
  /// Reads fields in exactly the order Write emits them: four strings, three bools, then the two
  /// nullable enums. If one side changes without the other, every later field is misread. The
  /// static enum readers are looked up when the lambda runs, so the order of static initializers
  /// does not matter here.
  /// </summary>
  public static CtxReadDelegate<PackageActionInputData> Read = (ctx, reader) => {
    var id = reader.ReadString();
    var projectName = reader.ReadString();
    var version = reader.ReadString();
    var source = reader.ReadString();
    var whatIf = reader.ReadBool();
    var includePrerelease = reader.ReadBool();
    var ignoreDependencies = reader.ReadBool();
    var fileConflictAction = ReadRdFileConflictActionNullable(ctx, reader);
    var dependencyVersion = ReadRdDependencyBehaviorNullable(ctx, reader);
    // A null string coming from the reader reaches the constructor, which throws
    // ArgumentNullException.
    return new PackageActionInputData(id, projectName, version, source, whatIf, includePrerelease, ignoreDependencies, fileConflictAction, dependencyVersion);
  };
  
  /// <summary>
  /// Wraps the enum reader with NullableStruct so this field can carry null.
  /// WriteRdFileConflictActionNullable is its writing counterpart and must be used for the same
  /// field.
  /// </summary>
  public static CtxReadDelegate<RdFileConflictAction?> ReadRdFileConflictActionNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<RdFileConflictAction>((ctx, reader) => JetBrains.Rd.Impl.Serializers.ReadEnum<RdFileConflictAction>(ctx, reader));
  
  public static CtxReadDelegate<RdDependencyBehavior?> ReadRdDependencyBehaviorNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<RdDependencyBehavior>((ctx, reader) => JetBrains.Rd.Impl.Serializers.ReadEnum<RdDependencyBehavior>(ctx, reader));
  
  /// <summary>
  /// Mirrors Read field for field. A null value throws NullReferenceException on the first property
  /// access.
  /// </summary>
  public static CtxWriteDelegate<PackageActionInputData> Write = (ctx, writer, value) => {
    writer.Write(value.Id);
    writer.Write(value.ProjectName);
    writer.Write(value.Version);
    writer.Write(value.Source);
    writer.Write(value.WhatIf);
    writer.Write(value.IncludePrerelease);
    writer.Write(value.IgnoreDependencies);
    WriteRdFileConflictActionNullable(ctx, writer, value.FileConflictAction);
    WriteRdDependencyBehaviorNullable(ctx, writer, value.DependencyVersion);
  };
  
  /// <summary>
  /// Writing counterpart of ReadRdFileConflictActionNullable. The two must stay paired, or the
  /// field would be decoded with a different layout than it was written with.
  /// </summary>
  public static CtxWriteDelegate<RdFileConflictAction?> WriteRdFileConflictActionNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<RdFileConflictAction>((ctx, writer, value) => JetBrains.Rd.Impl.Serializers.WriteEnum<RdFileConflictAction>(ctx, writer, value));
  
  public static CtxWriteDelegate<RdDependencyBehavior?> WriteRdDependencyBehaviorNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<RdDependencyBehavior>((ctx, writer, value) => JetBrains.Rd.Impl.Serializers.WriteEnum<RdDependencyBehavior>(ctx, writer, value));
}

/// <summary>
/// <p>Package action information for PowerShell.</p>
/// </summary>
public sealed class PackageActionInputData_Unknown : PackageActionInputData {
  /// <summary>
  /// Forwards every argument unchanged to the base constructor, so the same null checks apply; this
  /// subtype adds no fields.
  /// </summary>
  public PackageActionInputData_Unknown ([JetBrains.Annotations.NotNull] string id, [JetBrains.Annotations.NotNull] string projectName, [JetBrains.Annotations.NotNull] string version, [JetBrains.Annotations.NotNull] string source, bool whatIf, bool includePrerelease, bool ignoreDependencies, [JetBrains.Annotations.CanBeNull] RdFileConflictAction? fileConflictAction, [JetBrains.Annotations.CanBeNull] RdDependencyBehavior? dependencyVersion) : base (id, projectName, version, source, whatIf, includePrerelease, ignoreDependencies, fileConflictAction, dependencyVersion) {
  }
  /// <summary>
  /// Compares the same nine fields the same way as the base overload, but takes this subtype as its
  /// parameter.
  /// </summary>
  public bool Equals(PackageActionInputData_Unknown other) {
    if (other == null) return false;
    if ((object) this == (object) other) return true;
    return Id == other.Id && ProjectName == other.ProjectName && Version == other.Version && Source == other.Source && WhatIf == other.WhatIf && IncludePrerelease == other.IncludePrerelease && IgnoreDependencies == other.IgnoreDependencies && ((FileConflictAction == null && other.FileConflictAction == null) || (FileConflictAction != null && other.FileConflictAction != null && FileConflictAction == other.FileConflictAction)) && ((DependencyVersion == null && other.DependencyVersion == null) || (DependencyVersion != null && other.DependencyVersion != null && DependencyVersion == other.DependencyVersion));
  }
  
  /// <summary>
  /// Requires the exact type, so only another PackageActionInputData_Unknown can compare equal
  /// through this overload.
  /// </summary>
  public override bool Equals(object obj) {
    if (obj == null) return false;
    if ((object) this == obj) return true;
    if (obj.GetType() != GetType()) return false;
    return Equals((PackageActionInputData_Unknown) obj);
  }
  
  /// <summary>
  /// Uses the same formula as the base, so a base instance and a subtype instance with equal values
  /// hash identically even though Equals(object) keeps them apart. This is allowed, because unequal
  /// objects may share a hash.
  /// </summary>
  public override int GetHashCode() {
    unchecked {
      var hash = 0;
      hash = hash * 31 + Id.GetHashCode();
      hash = hash * 31 + ProjectName.GetHashCode();
      hash = hash * 31 + Version.GetHashCode();
      hash = hash * 31 + Source.GetHashCode();
      hash = hash * 31 + WhatIf.GetHashCode();
      hash = hash * 31 + IncludePrerelease.GetHashCode();
      hash = hash * 31 + IgnoreDependencies.GetHashCode();
      hash = hash * 31 + (FileConflictAction == null ? 0 : FileConflictAction.Value.GetHashCode());
      hash = hash * 31 + (DependencyVersion == null ? 0 : DependencyVersion.Value.GetHashCode());
      return hash;
    }
  }
  /// <summary>
  /// Overrides the base Print and changes only the header text, so ToString output shows which of
  /// the two types an instance is.
  /// </summary>
  public override void Print(PrettyPrinter printer) {
    printer.Println("PackageActionInputData_Unknown (");
    using (printer.IndentCookie()) {
      printer.Print("id = "); Id.PrintEx(printer); printer.Println();
      printer.Print("projectName = "); ProjectName.PrintEx(printer); printer.Println();
      printer.Print("version = "); Version.PrintEx(printer); printer.Println();
      printer.Print("source = "); Source.PrintEx(printer); printer.Println();
      printer.Print("whatIf = "); WhatIf.PrintEx(printer); printer.Println();
      printer.Print("includePrerelease = "); IncludePrerelease.PrintEx(printer); printer.Println();
      printer.Print("ignoreDependencies = "); IgnoreDependencies.PrintEx(printer); printer.Println();
      printer.Print("fileConflictAction = "); FileConflictAction.PrintEx(printer); printer.Println();
      printer.Print("dependencyVersion = "); DependencyVersion.PrintEx(printer); printer.Println();
    }
    printer.Print(")");
  }
  public override string ToString() {
    var printer = new SingleLinePrettyPrinter();
    Print(printer);
    return printer.ToString();
  }
  /// <summary>
  /// The new modifier hides the base's static Read, so the type named at the call site decides
  /// which runs; this one returns the subtype. The wire layout matches the base, so bytes written
  /// by either Write can be read by either Read.
  /// </summary>
  public new static CtxReadDelegate<PackageActionInputData_Unknown> Read = (ctx, reader) => {
    var id = reader.ReadString();
    var projectName = reader.ReadString();
    var version = reader.ReadString();
    var source = reader.ReadString();
    var whatIf = reader.ReadBool();
    var includePrerelease = reader.ReadBool();
    var ignoreDependencies = reader.ReadBool();
    var fileConflictAction = ReadRdFileConflictActionNullable(ctx, reader);
    var dependencyVersion = ReadRdDependencyBehaviorNullable(ctx, reader);
    return new PackageActionInputData_Unknown(id, projectName, version, source, whatIf, includePrerelease, ignoreDependencies, fileConflictAction, dependencyVersion);
  };
  
  /// <summary>
  /// Hidden copies of the base nullable-enum helpers with identical behavior; the Read and Write in
  /// this class bind to these copies.
  /// </summary>
  public new static CtxReadDelegate<RdFileConflictAction?> ReadRdFileConflictActionNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<RdFileConflictAction>((ctx, reader) => JetBrains.Rd.Impl.Serializers.ReadEnum<RdFileConflictAction>(ctx, reader));
  
  public new static CtxReadDelegate<RdDependencyBehavior?> ReadRdDependencyBehaviorNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<RdDependencyBehavior>((ctx, reader) => JetBrains.Rd.Impl.Serializers.ReadEnum<RdDependencyBehavior>(ctx, reader));
  
  /// <summary>
  /// Emits the same field order as the base Write and as this class's Read.
  /// </summary>
  public new static CtxWriteDelegate<PackageActionInputData_Unknown> Write = (ctx, writer, value) => {
    writer.Write(value.Id);
    writer.Write(value.ProjectName);
    writer.Write(value.Version);
    writer.Write(value.Source);
    writer.Write(value.WhatIf);
    writer.Write(value.IncludePrerelease);
    writer.Write(value.IgnoreDependencies);
    WriteRdFileConflictActionNullable(ctx, writer, value.FileConflictAction);
    WriteRdDependencyBehaviorNullable(ctx, writer, value.DependencyVersion);
  };
  
  public new static CtxWriteDelegate<RdFileConflictAction?> WriteRdFileConflictActionNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<RdFileConflictAction>((ctx, writer, value) => JetBrains.Rd.Impl.Serializers.WriteEnum<RdFileConflictAction>(ctx, writer, value));
  
  public new static CtxWriteDelegate<RdDependencyBehavior?> WriteRdDependencyBehaviorNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<RdDependencyBehavior>((ctx, writer, value) => JetBrains.Rd.Impl.Serializers.WriteEnum<RdDependencyBehavior>(ctx, writer, value));
}

/// <summary>
/// <p>PowerShell input data.</p>
/// </summary>
public abstract class PowerShellInputData {
  /// <summary>
  /// Protected, so only subclasses such as PackageActionInputData can create instances.
  /// </summary>
  protected PowerShellInputData () {
  }
  
  /// <summary>
  /// Reads through the Rd polymorphic reader. The delegate passed in builds a
  /// PowerShellInputData_Unknown, whose Read consumes nothing from the reader.
  /// </summary>
  public static CtxReadDelegate<PowerShellInputData> Read = Polymorphic<PowerShellInputData>.ReadAbstract((ctx, reader) => PowerShellInputData_Unknown.Read(ctx, reader));
  
  /// <summary>
  /// Writing is handed entirely to Polymorphic&lt;PowerShellInputData&gt;.Write, which pairs with
  /// the polymorphic Read above.
  /// </summary>
  public static CtxWriteDelegate<PowerShellInputData> Write = Polymorphic<PowerShellInputData>.Write;
}


/// <summary>
/// <p>Default data, if data type is unknown.</p>
/// </summary>
public sealed class PowerShellInputData_Unknown : PowerShellInputData {
  
  public PowerShellInputData_Unknown () {
  }
  /// <summary>
  /// With no fields to compare, any non-null other is equal, so all instances of this type equal
  /// one another.
  /// </summary>
  public bool Equals(PowerShellInputData_Unknown other) {
    if (other == null) return false;
    return true;
  }
  
  public override bool Equals(object obj) {
    if (obj == null) return false;
    if ((object) this == obj) return true;
    if (obj.GetType() != GetType()) return false;
    return Equals((PowerShellInputData_Unknown) obj);
  }
  
  /// <summary>
  /// Always returns 0, which stays consistent with every instance being equal.
  /// </summary>
  public override int GetHashCode() {
    unchecked {
      var hash = 0;
      return hash;
    }
  }
  /// <summary>
  /// Prints only the header and the closing parenthesis, since there are no fields to list.
  /// </summary>
  public void Print (PrettyPrinter printer) {
    printer.Println("PowerShellInputData_Unknown (");
    printer.Print(")");
  }
  public override string ToString() {
    var printer = new SingleLinePrettyPrinter();
    Print(printer);
    return printer.ToString();
  }
  /// <summary>
  /// Consumes nothing from the reader, matching the empty Write below; if one of them gains a
  /// field, the other must gain it too.
  /// </summary>
  public static CtxReadDelegate<PowerShellInputData_Unknown> Read = (ctx, reader) => {
    return new PowerShellInputData_Unknown();
  };
  /// <summary>
  /// Writes nothing at all, so a value of this type contributes no bytes beyond whatever framing
  /// the caller adds.
  /// </summary>
  public static CtxWriteDelegate<PowerShellInputData_Unknown> Write = (ctx, writer, value) => {
  };
}

/// <summary>
/// <p>Represents a message or debug line to pass to host.</p>
/// </summary>
public sealed class PowerShellMessage : JetBrains.Rd.Base.IPrintable, System.IEquatable<PowerShellMessage> {
  /// <summary>
  /// <p>Message text.</p>
  /// </summary>
  [JetBrains.Annotations.NotNull] public string Message { get; private set; }
  /// <summary>
  /// <p>Message level.</p>
  /// </summary>
  public RdMessageLevel Level { get; private set; }
  
  /// <summary>
  /// Only the message is null-checked; the level is stored as given.
  /// </summary>
  public PowerShellMessage ([JetBrains.Annotations.NotNull] string message, RdMessageLevel level) {
    if (message == null) throw new System.ArgumentNullException("message");
    Message = message;
    Level = level;
  }
  
  /// <summary>
  /// Lets callers unpack the pair directly, for example var (text, level) = msg.
  /// </summary>
  public void Deconstruct([JetBrains.Annotations.NotNull] out string message, out RdMessageLevel level) {
    message = Message;
    level = Level;
  }
  
  /// <summary>
  /// The message text is compared ordinally, and the level by its enum value.
  /// </summary>
  public bool Equals(PowerShellMessage other) {
    if (other == null) return false;
    if ((object) this == (object) other) return true;
    return Message == other.Message && Level == other.Level;
  }
  
  public override bool Equals(object obj) {
    if (obj == null) return false;
    if ((object) this == obj) return true;
    if (obj.GetType() != GetType()) return false;
    return Equals((PowerShellMessage) obj);
  }
  
  /// <summary>
  /// For example, if Message hashed to 5 and Level to 2, the result would be 0*31+5=5 and then
  /// 5*31+2=157.
  /// </summary>
  public override int GetHashCode() {
    unchecked {
      var hash = 0;
      hash = hash * 31 + Message.GetHashCode();
      hash = hash * 31 + Level.GetHashCode();
      return hash;
    }
  }
  public void Print (PrettyPrinter printer) {
    printer.Println("PowerShellMessage (");
    using (printer.IndentCookie()) {
      printer.Print("message = "); Message.PrintEx(printer); printer.Println();
      printer.Print("level = "); Level.PrintEx(printer); printer.Println();
    }
    printer.Print(")");
  }
  public override string ToString() {
    var printer = new SingleLinePrettyPrinter();
    Print(printer);
    return printer.ToString();
  }
  public static CtxReadDelegate<PowerShellMessage> Read = (ctx, reader) => {
    var message = reader.ReadString();
    // The level travels as an int and is cast back without checking that it names a defined
    // RdMessageLevel member. An unfamiliar number therefore arrives as an unnamed enum value
    // rather than as an error.
    var level = (RdMessageLevel)reader.ReadInt();
    return new PowerShellMessage(message, level);
  };
  public static CtxWriteDelegate<PowerShellMessage> Write = (ctx, writer, value) => {
    writer.Write(value.Message);
    // Sends the level's underlying int value, which the cast in Read turns back into an enum.
    writer.Write((int)value.Level);
  };
}

/// <summary>
/// <p>Represents a PowerShell path translation result.</p>
/// </summary>
public sealed class PowerShellPathTranslationResult : JetBrains.Rd.Base.IPrintable, System.IEquatable<PowerShellPathTranslationResult> {
  /// <summary>
  /// <p>Whether <see cref="OutputPath"/> is correct path to use.</p>
  /// </summary>
  public bool IsSuccess { get; private set; }
  /// <summary>
  /// <p>Translated full path as string.</p>
  /// </summary>
  [JetBrains.Annotations.NotNull] public string OutputPath { get; private set; }
  /// <summary>
  /// <p>Whether this <see cref="OutputPath"/> points to existing directory.</p>
  /// </summary>
  [JetBrains.Annotations.CanBeNull] public bool? Exists { get; private set; }
  
  /// <summary>
  /// Only outputPath is null-checked. The constructor does not tie IsSuccess to OutputPath, so any
  /// combination is accepted, and Exists may be null, a state distinct from false.
  /// </summary>
  public PowerShellPathTranslationResult (bool isSuccess, [JetBrains.Annotations.NotNull] string outputPath, [JetBrains.Annotations.CanBeNull] bool? exists) {
    if (outputPath == null) throw new System.ArgumentNullException("outputPath");
    IsSuccess = isSuccess;
    OutputPath = outputPath;
    Exists = exists;
  }
  
  public void Deconstruct(out bool isSuccess, [JetBrains.Annotations.NotNull] out string outputPath, [JetBrains.Annotations.CanBeNull] out bool? exists) {
    isSuccess = IsSuccess;
    outputPath = OutputPath;
    exists = Exists;
  }
  
  public bool Equals(PowerShellPathTranslationResult other) {
    if (other == null) return false;
    if ((object) this == (object) other) return true;
    // Exists is compared as three states: null equals only null, and true and false must match
    // exactly.
    return IsSuccess == other.IsSuccess && OutputPath == other.OutputPath && ((Exists == null && other.Exists == null) || (Exists != null && other.Exists != null && Exists == other.Exists));
  }
  
  public override bool Equals(object obj) {
    if (obj == null) return false;
    if ((object) this == obj) return true;
    if (obj.GetType() != GetType()) return false;
    return Equals((PowerShellPathTranslationResult) obj);
  }
  
  public override int GetHashCode() {
    unchecked {
      var hash = 0;
      hash = hash * 31 + IsSuccess.GetHashCode();
      hash = hash * 31 + OutputPath.GetHashCode();
      // A null Exists contributes 0, and false.GetHashCode() is also 0 while true gives 1. Results
      // that differ only by null versus false Exists therefore share a hash but are not Equal. For
      // example, with IsSuccess true and an OutputPath hash of h, the steps give 1, then 31+h,
      // then (31+h)*31.
      hash = hash * 31 + (Exists == null ? 0 : Exists.Value.GetHashCode());
      return hash;
    }
  }
  public void Print (PrettyPrinter printer) {
    printer.Println("PowerShellPathTranslationResult (");
    using (printer.IndentCookie()) {
      printer.Print("isSuccess = "); IsSuccess.PrintEx(printer); printer.Println();
      printer.Print("outputPath = "); OutputPath.PrintEx(printer); printer.Println();
      printer.Print("exists = "); Exists.PrintEx(printer); printer.Println();
    }
    printer.Print(")");
  }
  public override string ToString() {
    var printer = new SingleLinePrettyPrinter();
    Print(printer);
    return printer.ToString();
  }
  /// <summary>
  /// Reads a bool, then a string, then the nullable bool, matching the order in Write.
  /// </summary>
  public static CtxReadDelegate<PowerShellPathTranslationResult> Read = (ctx, reader) => {
    var isSuccess = reader.ReadBool();
    var outputPath = reader.ReadString();
    var exists = ReadBoolNullable(ctx, reader);
    return new PowerShellPathTranslationResult(isSuccess, outputPath, exists);
  };
  
  /// <summary>
  /// Wraps ReadBool with NullableStruct so the three states null, false and true all survive the
  /// round trip.
  /// </summary>
  public static CtxReadDelegate<bool?> ReadBoolNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<bool>((ctx, reader) => reader.ReadBool());
  
  public static CtxWriteDelegate<PowerShellPathTranslationResult> Write = (ctx, writer, value) => {
    writer.Write(value.IsSuccess);
    writer.Write(value.OutputPath);
    WriteBoolNullable(ctx, writer, value.Exists);
  };
  
  /// <summary>
  /// Writing counterpart of ReadBoolNullable, used only for Exists.
  /// </summary>
  public static CtxWriteDelegate<bool?> WriteBoolNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<bool>((ctx, writer, value) => writer.Write(value));
}

/// <summary>
/// <p>Represents a prompt offering a set of choices.</p>
/// </summary>
public sealed class PowerShellPrompt : JetBrains.Rd.Base.IPrintable, System.IEquatable<PowerShellPrompt> {
  /// <summary>
  /// <p>Caption for prompt.</p>
  /// </summary>
  [JetBrains.Annotations.NotNull] public string Caption { get; private set; }
  /// <summary>
  /// <p>Message for prompt</p>
  /// </summary>
  [JetBrains.Annotations.NotNull] public string Message { get; private set; }
  /// <summary>
  /// <p>Choices.</p>
  /// </summary>
  [JetBrains.Annotations.NotNull] public System.Collections.Generic.List<PowerShellPromptChoice> Choices { get; private set; }
  /// <summary>
  /// <p>Default value.</p>
  /// </summary>
  public int DefaultChoice { get; private set; }
  
  /// <summary>
  /// Null caption, message or choices throw ArgumentNullException, but an empty list is accepted.
  /// The list reference is stored as given, so later changes to the caller's list show through
  /// Choices and alter Equals and GetHashCode results. DefaultChoice is not checked against
  /// Choices.Count, so any int, including a negative one, is kept.
  /// </summary>
  public PowerShellPrompt ([JetBrains.Annotations.NotNull] string caption, [JetBrains.Annotations.NotNull] string message, [JetBrains.Annotations.NotNull] System.Collections.Generic.List<PowerShellPromptChoice> choices, int defaultChoice) {
    if (caption == null) throw new System.ArgumentNullException("caption");
    if (message == null) throw new System.ArgumentNullException("message");
    if (choices == null) throw new System.ArgumentNullException("choices");
    Caption = caption;
    Message = message;
    Choices = choices;
    DefaultChoice = defaultChoice;
  }
  
  /// <summary>
  /// Hands out the same list instance held by the prompt, so changes made through the returned list
  /// affect this prompt.
  /// </summary>
  public void Deconstruct([JetBrains.Annotations.NotNull] out string caption, [JetBrains.Annotations.NotNull] out string message, [JetBrains.Annotations.NotNull] out System.Collections.Generic.List<PowerShellPromptChoice> choices, out int defaultChoice) {
    caption = Caption;
    message = Message;
    choices = Choices;
    defaultChoice = DefaultChoice;
  }
  
  public bool Equals(PowerShellPrompt other) {
    if (other == null) return false;
    if ((object) this == (object) other) return true;
    // SequenceEqual requires the same count and pairwise-equal elements in the same order, so
    // choices [A, B] and [B, A] are not equal.
    return Caption == other.Caption && Message == other.Message && Choices.SequenceEqual(other.Choices) && DefaultChoice == other.DefaultChoice;
  }
  
  public override bool Equals(object obj) {
    if (obj == null) return false;
    if ((object) this == obj) return true;
    if (obj.GetType() != GetType()) return false;
    return Equals((PowerShellPrompt) obj);
  }
  
  public override int GetHashCode() {
    unchecked {
      var hash = 0;
      hash = hash * 31 + Caption.GetHashCode();
      hash = hash * 31 + Message.GetHashCode();
      hash = hash * 31 + Choices.ContentHashCode();
      hash = hash * 31 + DefaultChoice.GetHashCode();
      return hash;
    }
  }
  public void Print (PrettyPrinter printer) {
    printer.Println("PowerShellPrompt (");
    using (printer.IndentCookie()) {
      printer.Print("caption = "); Caption.PrintEx(printer); printer.Println();
      printer.Print("message = "); Message.PrintEx(printer); printer.Println();
      printer.Print("choices = "); Choices.PrintEx(printer); printer.Println();
      printer.Print("defaultChoice = "); DefaultChoice.PrintEx(printer); printer.Println();
    }
    printer.Print(")");
  }
  public override string ToString() {
    var printer = new SingleLinePrettyPrinter();
    Print(printer);
    return printer.ToString();
  }
  /// <summary>
  /// Reads caption, message, the choice list, then the default index, matching the order in Write.
  /// </summary>
  public static CtxReadDelegate<PowerShellPrompt> Read = (ctx, reader) => {
    var caption = reader.ReadString();
    var message = reader.ReadString();
    var choices = ReadPowerShellPromptChoiceList(ctx, reader);
    var defaultChoice = reader.ReadInt();
    return new PowerShellPrompt(caption, message, choices, defaultChoice);
  };
  
  /// <summary>
  /// SerializersEx.List applies PowerShellPromptChoice.Read to each element. Its writing
  /// counterpart is WritePowerShellPromptChoiceList, which must be used for the same field.
  /// </summary>
  public static CtxReadDelegate<System.Collections.Generic.List<PowerShellPromptChoice>> ReadPowerShellPromptChoiceList = JetBrains.Rd.Impl.SerializersEx.List<PowerShellPromptChoice>((ctx, reader) => PowerShellPromptChoice.Read(ctx, reader));
  
  public static CtxWriteDelegate<PowerShellPrompt> Write = (ctx, writer, value) => {
    writer.Write(value.Caption);
    writer.Write(value.Message);
    WritePowerShellPromptChoiceList(ctx, writer, value.Choices);
    writer.Write(value.DefaultChoice);
  };
  
  /// <summary>
  /// Writes each element with PowerShellPromptChoice.Write, pairing with
  /// ReadPowerShellPromptChoiceList so that lists round-trip in their original order.
  /// </summary>
  public static CtxWriteDelegate<System.Collections.Generic.List<PowerShellPromptChoice>> WritePowerShellPromptChoiceList = JetBrains.Rd.Impl.SerializersEx.List<PowerShellPromptChoice>((ctx, writer, value) => PowerShellPromptChoice.Write(ctx, writer, value));
}

}
#pragma warning restore 1591
