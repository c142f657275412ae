/*
 * Defines immutable message types that the Rd protocol carries for a PowerShell console: prompt
 * choices, completion results, assembly-binding XML, package listings and init-script execution
 * requests. Each type rejects null for its required arguments in the constructor, compares by
 * value, and hashes its fields with a multiply-by-31 fold. Each type prints itself through a
 * PrettyPrinter, and ToString reuses Print on a single-line printer. Static Read and Write
 * delegates move each type's fields over the wire in one fixed order, and the reader must consume
 * them in exactly the order the writer emitted them. Package, completion and assembly-binding
 * values share the abstract RdPowerShellOutputType, whose polymorphic reader takes
 * RdPowerShellOutputType_Unknown.Read as its fallback.
 */
namespace JetBrains.Rider.PMC.PowerShell.Model
{
  using System;
  using JetBrains.Annotations;
  using JetBrains.Collections;
  using System.Collections.Generic;
  using System.Linq;
  using JetBrains.Rd;
  using JetBrains.Rd.Base;
  using JetBrains.Rd.Impl;
  using JetBrains.Rd.Util;
  using JetBrains.Serialization;
  
  /// <summary>
  /// Pairs a label with its help text. It does not derive from RdPowerShellOutputType, so it
  /// crosses the wire only through its own Read and Write delegates.
  /// </summary>
  public sealed class PowerShellPromptChoice : IPrintable, IEquatable<PowerShellPromptChoice>
  {
    /// <summary>
    /// Only the constructor assigns this, because the setter is private, so an instance never
    /// changes after it is built.
    /// </summary>
    [NotNull]
    public String Label { get; private set; }
    
    [NotNull]
    public String HelpMessage { get; private set; }
      
    
    public PowerShellPromptChoice([NotNull] String label, [NotNull] String helpMessage)
    {
      // Only null is rejected; an empty label or help message is accepted as is.
      if (label == null) throw new ArgumentNullException("label");
      if (helpMessage == null) throw new ArgumentNullException("helpMessage");
      Label = label;
      HelpMessage = helpMessage;
    }
          
    /// <summary>
    /// Lets callers write var (label, help) = choice; the values come out in the same order the
    /// constructor takes them.
    /// </summary>
    public void Deconstruct([NotNull] out String label, [NotNull] out String helpMessage)
    {
      label = Label;
      helpMessage = HelpMessage;
    }
    
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // This exact-type check runs before the cast, so the typed Equals below only ever receives a
      // PowerShellPromptChoice.
      if (obj.GetType() != GetType()) return false;
      return Equals((PowerShellPromptChoice) obj);
    }

    public bool Equals(PowerShellPromptChoice other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // String == compares ordinally and is case-sensitive, so labels differing only in case are
      // not equal.
      return Label == other.Label && HelpMessage == other.HelpMessage;
    }

    public override int GetHashCode()
    {
      // Unchecked lets the multiply-and-add wrap around on overflow instead of throwing in a
      // checked build.
      unchecked
      {
        var hash = 0;
        // Worked example: if Label hashes to 2 and HelpMessage to 5, this gives 0*31+2=2, then
        // 2*31+5=67. Swapping the two values gives 5*31+2=157, so the field order matters.
        hash = hash * 31 + Label.GetHashCode();
        hash = hash * 31 + HelpMessage.GetHashCode();
        return hash;
      }
    }
    
    public void Print(PrettyPrinter printer)
    {
      // Print writes the type name, then one indented line per field, then a closing parenthesis.
      // Disposing the IndentCookie at the end of the using block restores the previous indent.
      printer.Println("PowerShellPromptChoice (");
      using (printer.IndentCookie())
      {
        printer.Print("label = "); Label.PrintEx(printer); printer.Println();
        printer.Print("helpMessage = "); HelpMessage.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      // Reusing Print keeps ToString's content the same as the multi-line form, only laid out on
      // one line.
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    /// <summary>
    /// Reads label and then helpMessage, the same order Write emits them. The constructor then
    /// enforces the non-null rule again on the decoded values.
    /// </summary>
    public static CtxReadDelegate<PowerShellPromptChoice>  Read = (ctx, reader) => 
    {
      var label = reader.ReadString();
      var helpMessage = reader.ReadString();
      return new PowerShellPromptChoice(label, helpMessage);
    };
    
    /// <summary>
    /// The value passed in must not be null, because its properties are dereferenced directly.
    /// </summary>
    public static CtxWriteDelegate<PowerShellPromptChoice> Write = (ctx, writer, value) => 
    {
      writer.Write(value.Label);
      writer.Write(value.HelpMessage);
    };
  }
  
  /// <summary>
  /// Carries one XML string as an output value. The string is stored and compared as plain text and
  /// is not parsed here.
  /// </summary>
  public sealed class RdAssemblyBinding : RdPowerShellOutputType
  {
    [NotNull]
    public String XmlString { get; private set; }
      
    
    public RdAssemblyBinding([NotNull] String xmlString)
    {
      if (xmlString == null) throw new ArgumentNullException("xmlString");
      XmlString = xmlString;
    }
    
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdAssemblyBinding) obj);
    }

    public bool Equals(RdAssemblyBinding other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Two bindings are equal only when their XML text matches character for character;
      // whitespace or attribute-order differences make them unequal.
      return XmlString == other.XmlString;
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // With a single field the fold reduces to that field's hash: 0*31+h = h.
        hash = hash * 31 + XmlString.GetHashCode();
        return hash;
      }
    }
    
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdAssemblyBinding (");
      using (printer.IndentCookie())
      {
        printer.Print("xmlString = "); XmlString.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    /// <summary>
    /// The wire form is just the one string, so Read and Write must stay symmetric with no
    /// additional fields.
    /// </summary>
    public static CtxReadDelegate<RdAssemblyBinding>  Read = (ctx, reader) => 
    {
      var xmlString = reader.ReadString();
      return new RdAssemblyBinding(xmlString);
    };
    
    public static CtxWriteDelegate<RdAssemblyBinding> Write = (ctx, writer, value) => 
    {
      writer.Write(value.XmlString);
    };
  }
  
  /// <summary>
  /// A completion entry made of three strings. Equality requires all three to match.
  /// </summary>
  public sealed class RdCompletionResult : RdPowerShellOutputType
  {
    [NotNull]
    public String CompletionText { get; private set; }
    
    [NotNull]
    public String ListItemText { get; private set; }
    
    [NotNull]
    public String ToolTip { get; private set; }
      
    
    public RdCompletionResult([NotNull] String completionText, [NotNull] String listItemText, [NotNull] String toolTip)
    {
      if (completionText == null) throw new ArgumentNullException("completionText");
      if (listItemText == null) throw new ArgumentNullException("listItemText");
      if (toolTip == null) throw new ArgumentNullException("toolTip");
      CompletionText = completionText;
      ListItemText = listItemText;
      ToolTip = toolTip;
    }
    
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdCompletionResult) obj);
    }

    public bool Equals(RdCompletionResult other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      return CompletionText == other.CompletionText && ListItemText == other.ListItemText && ToolTip == other.ToolTip;
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // The fold order follows the field order, for example hashes 1, 2, 3 give
        // ((0*31+1)*31+2)*31+3 = 1026.
        hash = hash * 31 + CompletionText.GetHashCode();
        hash = hash * 31 + ListItemText.GetHashCode();
        hash = hash * 31 + ToolTip.GetHashCode();
        return hash;
      }
    }
    
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdCompletionResult (");
      using (printer.IndentCookie())
      {
        printer.Print("completionText = "); CompletionText.PrintEx(printer); printer.Println();
        printer.Print("listItemText = "); ListItemText.PrintEx(printer); printer.Println();
        printer.Print("toolTip = "); ToolTip.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    /// <summary>
    /// All three fields are strings, so swapping two reads here without swapping the writes would
    /// silently swap the values instead of failing.
    /// </summary>
    public static CtxReadDelegate<RdCompletionResult>  Read = (ctx, reader) => 
    {
      var completionText = reader.ReadString();
      var listItemText = reader.ReadString();
      var toolTip = reader.ReadString();
      return new RdCompletionResult(completionText, listItemText, toolTip);
    };
    
    public static CtxWriteDelegate<RdCompletionResult> Write = (ctx, writer, value) => 
    {
      writer.Write(value.CompletionText);
      writer.Write(value.ListItemText);
      writer.Write(value.ToolTip);
    };
  }
  
  /// <summary>
  /// Bundles three paths, a script package and an optional project into one request. The type is
  /// not an output type and is serialized only through its own delegates.
  /// </summary>
  public sealed class RdInitScriptExecutionRequest : IPrintable, IEquatable<RdInitScriptExecutionRequest>
  {
    [NotNull]
    public String ScriptPath { get; private set; }
    
    [NotNull]
    public String InstallPath { get; private set; }
    
    [NotNull]
    public String ToolsPath { get; private set; }
    
    [NotNull]
    public RdScriptPackage ScriptPackage { get; private set; }
    
    /// <summary>
    /// Project may be null, and the constructor does not check it, unlike the four other arguments.
    /// </summary>
    [CanBeNull]
    public RdProject Project { get; private set; }
      
    
    public RdInitScriptExecutionRequest([NotNull] String scriptPath, [NotNull] String installPath, [NotNull] String toolsPath, [NotNull] RdScriptPackage scriptPackage, [CanBeNull] RdProject project)
    {
      if (scriptPath == null) throw new ArgumentNullException("scriptPath");
      if (installPath == null) throw new ArgumentNullException("installPath");
      if (toolsPath == null) throw new ArgumentNullException("toolsPath");
      if (scriptPackage == null) throw new ArgumentNullException("scriptPackage");
      ScriptPath = scriptPath;
      InstallPath = installPath;
      ToolsPath = toolsPath;
      ScriptPackage = scriptPackage;
      Project = project;
    }
    
    public void Deconstruct([NotNull] out String scriptPath, [NotNull] out String installPath, [NotNull] out String toolsPath, [NotNull] out RdScriptPackage scriptPackage, [CanBeNull] out RdProject project)
    {
      scriptPath = ScriptPath;
      installPath = InstallPath;
      toolsPath = ToolsPath;
      scriptPackage = ScriptPackage;
      project = Project;
    }
    
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdInitScriptExecutionRequest) obj);
    }

    public bool Equals(RdInitScriptExecutionRequest other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // The static object.Equals handles a null Project on either side, returning true only when
      // both are null, and otherwise defers to the values' own Equals.
      return ScriptPath == other.ScriptPath && InstallPath == other.InstallPath && ToolsPath == other.ToolsPath && Equals(ScriptPackage, other.ScriptPackage) && Equals(Project, other.Project);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = hash * 31 + ScriptPath.GetHashCode();
        hash = hash * 31 + InstallPath.GetHashCode();
        hash = hash * 31 + ToolsPath.GetHashCode();
        hash = hash * 31 + ScriptPackage.GetHashCode();
        // A missing project contributes 0, so the hash never dereferences a null Project.
        hash = hash * 31 + (Project != null ? Project.GetHashCode() : 0);
        return hash;
      }
    }
    
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdInitScriptExecutionRequest (");
      using (printer.IndentCookie())
      {
        printer.Print("scriptPath = "); ScriptPath.PrintEx(printer); printer.Println();
        printer.Print("installPath = "); InstallPath.PrintEx(printer); printer.Println();
        printer.Print("toolsPath = "); ToolsPath.PrintEx(printer); printer.Println();
        printer.Print("scriptPackage = "); ScriptPackage.PrintEx(printer); printer.Println();
        printer.Print("project = "); Project.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    /// <summary>
    /// Reads three strings, then the package through RdScriptPackage.Read, then the project through
    /// the nullable wrapper, the same order Write uses.
    /// </summary>
    public static CtxReadDelegate<RdInitScriptExecutionRequest>  Read = (ctx, reader) => 
    {
      var scriptPath = reader.ReadString();
      var installPath = reader.ReadString();
      var toolsPath = reader.ReadString();
      var scriptPackage = RdScriptPackage.Read(ctx, reader);
      var project = ReadRdProjectNullable(ctx, reader);
      return new RdInitScriptExecutionRequest(scriptPath, installPath, toolsPath, scriptPackage, project);
    };
    
    /// <summary>
    /// Wraps RdProject.Read with NullableClass so an absent project can cross the wire. It must
    /// stay paired with WriteRdProjectNullable. The Read lambda above only looks up this field when
    /// it is invoked, so declaring the field after Read is harmless.
    /// </summary>
    public static CtxReadDelegate<RdProject> ReadRdProjectNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<RdProject>(RdProject.Read);
    
    public static CtxWriteDelegate<RdInitScriptExecutionRequest> Write = (ctx, writer, value) => 
    {
      writer.Write(value.ScriptPath);
      writer.Write(value.InstallPath);
      writer.Write(value.ToolsPath);
      RdScriptPackage.Write(ctx, writer, value.ScriptPackage);
      WriteRdProjectNullable(ctx, writer, value.Project);
    };
    
    public static CtxWriteDelegate<RdProject> WriteRdProjectNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<RdProject>(RdProject.Write);
  }
  
  /// <summary>
  /// A package as it is installed into a named project. It adds ProjectName to the fields inherited
  /// from RdPowerShellPackage.
  /// </summary>
  public sealed class RdPowerShellInstalledPackage : RdPowerShellPackage
  {
    [NotNull]
    public String ProjectName { get; private set; }
      
    
    /// <summary>
    /// The base constructor runs first, so a null id or versions throws there before the
    /// projectName check is reached.
    /// </summary>
    public RdPowerShellInstalledPackage([NotNull] String projectName, [NotNull] String id, [NotNull] List<string> versions, Boolean allVersions, [CanBeNull] String licenseUrl) : base(id, versions, allVersions, licenseUrl)
    {
      if (projectName == null) throw new ArgumentNullException("projectName");
      ProjectName = projectName;
    }
    
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdPowerShellInstalledPackage) obj);
    }

    public bool Equals(RdPowerShellInstalledPackage other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Compares its own field plus every inherited field. Versions uses SequenceEqual, so
      // ["1.0","2.0"] and ["2.0","1.0"] are unequal.
      return ProjectName == other.ProjectName && Id == other.Id && Versions.SequenceEqual(other.Versions) && AllVersions == other.AllVersions && Equals(LicenseUrl, other.LicenseUrl);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = hash * 31 + ProjectName.GetHashCode();
        hash = hash * 31 + Id.GetHashCode();
        // ContentHashCode hashes the list's elements in sequence, which keeps the hash consistent
        // with the SequenceEqual comparison in Equals.
        hash = hash * 31 + Versions.ContentHashCode();
        hash = hash * 31 + AllVersions.GetHashCode();
        hash = hash * 31 + (LicenseUrl != null ? LicenseUrl.GetHashCode() : 0);
        return hash;
      }
    }
    
    /// <summary>
    /// Overrides the base's virtual Print, so printing through a RdPowerShellPackage reference
    /// still shows projectName.
    /// </summary>
    override public void Print(PrettyPrinter printer)
    {
      printer.Println("RdPowerShellInstalledPackage (");
      using (printer.IndentCookie())
      {
        printer.Print("projectName = "); ProjectName.PrintEx(printer); printer.Println();
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("versions = "); Versions.PrintEx(printer); printer.Println();
        printer.Print("allVersions = "); AllVersions.PrintEx(printer); printer.Println();
        printer.Print("licenseUrl = "); LicenseUrl.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    /// <summary>
    /// The new modifier hides the base's Read. The inherited fields come first and ProjectName
    /// comes last, matching Write but not the constructor's argument order. Reading these bytes
    /// with RdPowerShellPackage.Read would stop before ProjectName.
    /// </summary>
    public static new CtxReadDelegate<RdPowerShellInstalledPackage>  Read = (ctx, reader) => 
    {
      var id = reader.ReadString();
      var versions = ReadStringList(ctx, reader);
      var allVersions = reader.ReadBool();
      var licenseUrl = ReadStringNullable(ctx, reader);
      var projectName = reader.ReadString();
      return new RdPowerShellInstalledPackage(projectName, id, versions, allVersions, licenseUrl);
    };
    
    /// <summary>
    /// These helpers hide the base's helpers of the same name and are built from the same
    /// serializers.
    /// </summary>
    public static new CtxReadDelegate<List<string>> ReadStringList = JetBrains.Rd.Impl.SerializersEx.List<string>(JetBrains.Rd.Impl.Serializers.ReadString);
    
    public static new CtxReadDelegate<string> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.ReadString);
    
    
    /// <summary>
    /// This write order must stay exactly mirrored by Read above: id, versions, allVersions,
    /// licenseUrl, then projectName.
    /// </summary>
    public static new CtxWriteDelegate<RdPowerShellInstalledPackage> Write = (ctx, writer, value) => 
    {
      writer.Write(value.Id);
      WriteStringList(ctx, writer, value.Versions);
      writer.Write(value.AllVersions);
      WriteStringNullable(ctx, writer, value.LicenseUrl);
      writer.Write(value.ProjectName);
    };
    
    public static new CtxWriteDelegate<List<string>> WriteStringList = JetBrains.Rd.Impl.SerializersEx.List<string>(JetBrains.Rd.Impl.Serializers.WriteString);
    
    public static new CtxWriteDelegate<string> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.WriteString);
  }
  
  /// <summary>
  /// This is the common base for the values a PowerShell call can return. The protected constructor
  /// means only subclasses create instances.
  /// </summary>
  public abstract class RdPowerShellOutputType
  {
    
    protected RdPowerShellOutputType(){}
    
    
    /// <summary>
    /// Reading goes through Rd's Polymorphic helper rather than a fixed field list.
    /// RdPowerShellOutputType_Unknown.Read is passed as the fallback reader.
    /// </summary>
    public static CtxReadDelegate<RdPowerShellOutputType> Read = JetBrains.Rd.Impl.Polymorphic<RdPowerShellOutputType>.ReadAbstract(RdPowerShellOutputType_Unknown.Read);
    
    /// <summary>
    /// This field writes no fields itself. The work is handed to Polymorphic's Write for the
    /// runtime value.
    /// </summary>
    public static CtxWriteDelegate<RdPowerShellOutputType> Write = JetBrains.Rd.Impl.Polymorphic<RdPowerShellOutputType>.Write;
  }
  
  /// <summary>
  /// Has no fields at all, so it carries nothing beyond the fact that an output value was present.
  /// </summary>
  public sealed class RdPowerShellOutputType_Unknown : RdPowerShellOutputType
  {
    
    public RdPowerShellOutputType_Unknown()
    {
    }
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdPowerShellOutputType_Unknown) obj);
    }

    public bool Equals(RdPowerShellOutputType_Unknown other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // With no fields to compare, any two Unknown instances are equal, and the constant hash of 0
      // below stays consistent with that.
      return true;
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        return hash;
      }
    }
    
    public void Print(PrettyPrinter printer)
    {
      printer.Println("RdPowerShellOutputType_Unknown (");
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    /// <summary>
    /// Reads no data, matching Write, which emits no data.
    /// </summary>
    public static CtxReadDelegate<RdPowerShellOutputType_Unknown>  Read = (ctx, reader) => 
    {
      return new RdPowerShellOutputType_Unknown();
    };
    
    public static CtxWriteDelegate<RdPowerShellOutputType_Unknown> Write = (ctx, writer, value) => 
    {
    };
  }
  
  /// <summary>
  /// Not sealed, so RdPowerShellInstalledPackage can extend it. For the same reason Print is
  /// virtual.
  /// </summary>
  public class RdPowerShellPackage : RdPowerShellOutputType
  {
    [NotNull]
    public String Id { get; private set; }
    
    /// <summary>
    /// The list passed to the constructor is stored as is, so the caller and this object share it.
    /// Changing the list afterwards changes the results of Equals and GetHashCode.
    /// </summary>
    [NotNull]
    public List<string> Versions { get; private set; }
    
    public Boolean AllVersions { get; private set; }
    
    /// <summary>
    /// May be null. A null LicenseUrl hashes as 0 and compares through the static object.Equals.
    /// </summary>
    [CanBeNull]
    public String LicenseUrl { get; private set; }
      
    
    public RdPowerShellPackage([NotNull] String id, [NotNull] List<string> versions, Boolean allVersions, [CanBeNull] String licenseUrl)
    {
      if (id == null) throw new ArgumentNullException("id");
      if (versions == null) throw new ArgumentNullException("versions");
      Id = id;
      Versions = versions;
      AllVersions = allVersions;
      LicenseUrl = licenseUrl;
    }
    
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdPowerShellPackage) obj);
    }

    public bool Equals(RdPowerShellPackage other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      return Id == other.Id && Versions.SequenceEqual(other.Versions) && AllVersions == other.AllVersions && Equals(LicenseUrl, other.LicenseUrl);
    }

    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        hash = hash * 31 + Id.GetHashCode();
        hash = hash * 31 + Versions.ContentHashCode();
        hash = hash * 31 + AllVersions.GetHashCode();
        hash = hash * 31 + (LicenseUrl != null ? LicenseUrl.GetHashCode() : 0);
        return hash;
      }
    }
    
    virtual public void Print(PrettyPrinter printer)
    {
      printer.Println("RdPowerShellPackage (");
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("versions = "); Versions.PrintEx(printer); printer.Println();
        printer.Print("allVersions = "); AllVersions.PrintEx(printer); printer.Println();
        printer.Print("licenseUrl = "); LicenseUrl.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    /// <summary>
    /// Reads id, versions, allVersions, then licenseUrl, the same order Write emits them.
    /// </summary>
    public static CtxReadDelegate<RdPowerShellPackage>  Read = (ctx, reader) => 
    {
      var id = reader.ReadString();
      var versions = ReadStringList(ctx, reader);
      var allVersions = reader.ReadBool();
      var licenseUrl = ReadStringNullable(ctx, reader);
      return new RdPowerShellPackage(id, versions, allVersions, licenseUrl);
    };
    
    /// <summary>
    /// This helper reads a whole string list, and the next one reads a string that may be null.
    /// Both are built from Rd's string reader.
    /// </summary>
    public static CtxReadDelegate<List<string>> ReadStringList = JetBrains.Rd.Impl.SerializersEx.List<string>(JetBrains.Rd.Impl.Serializers.ReadString);
    
    public static CtxReadDelegate<string> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.ReadString);
    
    
    /// <summary>
    /// Writes only the base fields. RdPowerShellInstalledPackage.Write adds ProjectName after
    /// these.
    /// </summary>
    public static CtxWriteDelegate<RdPowerShellPackage> Write = (ctx, writer, value) => 
    {
      writer.Write(value.Id);
      WriteStringList(ctx, writer, value.Versions);
      writer.Write(value.AllVersions);
      WriteStringNullable(ctx, writer, value.LicenseUrl);
    };
    
    public static CtxWriteDelegate<List<string>> WriteStringList = JetBrains.Rd.Impl.SerializersEx.List<string>(JetBrains.Rd.Impl.Serializers.WriteString);
    
    public static CtxWriteDelegate<string> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.WriteString);
  }
}
