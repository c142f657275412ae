/*
 * Defines the messages a SQL project worker and its frontend exchange over the Rd protocol: a call
 * that toggles inclusion and returns a result, two empty authentication markers, a loaded project
 * with a live target platform, operations with live status, times and output, and their
 * environment key/value parts. Every type has a static Read and Write delegate pair, and each Read
 * consumes fields in exactly the order its Write emits them. Composite types nest by calling each
 * other's delegates, such as the inclusion call using the change result's pair and the environment
 * using the part's pair. Bindable types write their RdId first and register their reactive members
 * in BindableChildren. The plain value types compare by content and render through the single-line
 * printer.
 */
using System.Linq;
using JetBrains.Collections;
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <summary>
  /// A bindable holder for a single remote call that takes an int and answers with an
  /// RdInclusionChangeResult, so one side can ask the other to flip an inclusion state and wait for
  /// the outcome.
  /// </summary>
  public sealed class RdInclusion : JetBrains.Rd.Base.RdBindableBase
  {
    
    /// <summary>
    /// Kept as the concrete RdCall so Print and Write can reach it, while callers only see it
    /// through the IRdEndpoint property below.
    /// </summary>
    private readonly JetBrains.Rd.Tasks.RdCall<int, RdInclusionChangeResult> _ToggleInclusionState;
    public JetBrains.Rd.Tasks.IRdEndpoint<int, RdInclusionChangeResult> ToggleInclusionState
    {
      get
      {
        return _ToggleInclusionState;
      }
    }
    
    /// <summary>
    /// Shared by the public constructor and by Read, so a call built locally and one rebuilt from
    /// the wire are checked and registered the same way.
    /// </summary>
    private RdInclusion( JetBrains.Rd.Tasks.RdCall<int, RdInclusionChangeResult> toggleInclusionState) {
      if(toggleInclusionState == null)
      {
        throw new System.ArgumentNullException("toggleInclusionState");}
      _ToggleInclusionState = toggleInclusionState;
      // Registering the call under the name "toggleInclusionState" makes it a child of this
      // object, so it is bound and unbound together with its parent; without this entry the
      // endpoint would never be connected.
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("toggleInclusionState", _ToggleInclusionState));
    }
    
    /// <summary>
    /// Builds a fresh call whose request is read and written as an int and whose response uses
    /// RdInclusionChangeResult.Read and Write, which must match whatever the other side uses.
    /// </summary>
    public RdInclusion(
      ) : this(
      new JetBrains.Rd.Tasks.RdCall<int, RdInclusionChangeResult>(JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, RdInclusionChangeResult.Read, RdInclusionChangeResult.Write)) {}
    
    /// <summary>
    /// Writes a multi-line, indented dump naming the call; ToString reuses it with a single-line
    /// printer.
    /// </summary>
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdInclusion (");
      using (printer.IndentCookie())
      {
        printer.Print("toggleInclusionState = "); _ToggleInclusionState.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    
    /// <summary>
    /// Rebuilds the object from the stream: the RdId comes first, then the nested call, which is
    /// read with the same four serializers the public constructor passes in.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdInclusion> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) => 
    {
      var id = JetBrains.Rd.RdId.Read(reader);
      var toggleInclusionState = JetBrains.Rd.Tasks.RdCall<int, RdInclusionChangeResult>.Read(ctx, reader, JetBrains.Rd.Impl.Serializers.ReadInt, JetBrains.Rd.Impl.Serializers.WriteInt, RdInclusionChangeResult.Read, RdInclusionChangeResult.Write);
      var _result = new RdInclusion(toggleInclusionState);
      // WithId restores the identity that was written, so the rebuilt object matches its remote
      // counterpart instead of getting a new id.
      return _result.WithId(id);
    };
    
    /// <summary>
    /// Mirrors Read step for step: RdId, then the call; writing these in any other order would make
    /// Read misinterpret the bytes.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<RdInclusion> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdInclusion value) => 
    {
      value.RdId.Write(writer);
      JetBrains.Rd.Tasks.RdCall<int, RdInclusionChangeResult>.Write(ctx, writer, value._ToggleInclusionState);
    };
  }
}

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <summary>
  /// The answer to a toggle request: a success flag plus the list of blocking dependency strings.
  /// It is compared and hashed by content.
  /// </summary>
  public sealed class RdInclusionChangeResult : JetBrains.Rd.Base.IPrintable, System.IEquatable<RdInclusionChangeResult>
  {
    public bool Success {get; private set;}
    /// <summary>
    /// The constructor rejects null, so an answer with nothing blocking carries an empty list
    /// rather than null.
    /// </summary>
    public System.Collections.Generic.List<string> BlockingDependencies {get; private set;}
    
    public RdInclusionChangeResult(bool success, System.Collections.Generic.List<string> blockingDependencies)
    {
      if (blockingDependencies == null) throw new System.ArgumentNullException("blockingDependencies");
      Success = success;
      BlockingDependencies = blockingDependencies;
    }
    public void Deconstruct(out bool success, out System.Collections.Generic.List<string> blockingDependencies)
    {
      success = Success;
      blockingDependencies = BlockingDependencies;
    }
    
    /// <summary>
    /// The exact-type check means an object of any other runtime type is never equal, even if its
    /// fields match.
    /// </summary>
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdInclusionChangeResult) obj);
    }
    
    public bool Equals(RdInclusionChangeResult other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // SequenceEqual is order-sensitive, so lists with the same strings in a different order make
      // two results unequal.
      return Success == other.Success && BlockingDependencies.SequenceEqual(other.BlockingDependencies);
    }
    
    /// <summary>
    /// Combines the fields with the factor 31 inside unchecked, so overflow wraps. For example,
    /// with Success true the running value is 0 * 31 + 1 = 1, then becomes 1 * 31 + the list's
    /// content hash.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        var __r = 0;
        __r = __r * 31 + Success.GetHashCode();
        __r = __r * 31 + BlockingDependencies.ContentHashCode();
        return __r;
      }
    }
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdInclusionChangeResult (");
      using (printer.IndentCookie())
      {
        printer.Print("success = "); Success.PrintEx(printer); printer.Println();
        printer.Print("blockingDependencies = "); BlockingDependencies.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    
    /// <summary>
    /// Reads the bool and then the string list, the same order Write uses, and builds the result
    /// through the validating constructor.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdInclusionChangeResult> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) => 
    {
      var success = reader.ReadBool();
      var blockingDependencies = ReadStringList(ctx, reader);
      var _result = new RdInclusionChangeResult(success, blockingDependencies);
      return _result;
    };
    
    /// <summary>
    /// Read refers to this field only when it runs, not when it is created, so declaring it after
    /// Read still gives it a value before any read happens.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<System.Collections.Generic.List<string>> ReadStringList = JetBrains.Rd.Impl.SerializersEx.List(JetBrains.Rd.Impl.Serializers.ReadString);
    
    /// <summary>
    /// Writes Success and then the list, matching Read; the list goes through WriteStringList,
    /// built from the same list helper as its reader.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<RdInclusionChangeResult> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdInclusionChangeResult value) => 
    {
      writer.Write(value.Success);
      WriteStringList(ctx, writer, value.BlockingDependencies);
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<System.Collections.Generic.List<string>> WriteStringList = JetBrains.Rd.Impl.SerializersEx.List(JetBrains.Rd.Impl.Serializers.WriteString);
  }
}

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <summary>
  /// An authentication choice that carries no data: the type of the instance is the only
  /// information it holds.
  /// </summary>
  public sealed class RdIntegratedSecurityAuthentication : RdAuthentication
  {
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdIntegratedSecurityAuthentication) obj);
    }
    
    /// <summary>
    /// With no fields to compare, any two non-null instances are equal.
    /// </summary>
    public bool Equals(RdIntegratedSecurityAuthentication other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      return true;
    }
    
    /// <summary>
    /// Always returns 0, which agrees with Equals treating every instance as equal.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        var __r = 0;
        return __r;
      }
    }
    /// <summary>
    /// Prints only the type name and a closing parenthesis, since there are no fields to list.
    /// </summary>
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdIntegratedSecurityAuthentication (");
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    public RdIntegratedSecurityAuthentication() {}
    
    public static JetBrains.Rd.CtxReadDelegate<RdIntegratedSecurityAuthentication> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) => 
    {
      var _result = new RdIntegratedSecurityAuthentication();
      return _result;
    };
    
    /// <summary>
    /// Writes no bytes, and Read matches it by consuming none and returning a new instance.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<RdIntegratedSecurityAuthentication> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdIntegratedSecurityAuthentication value) => 
    {
    };
  }
}

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <summary>
  /// A project that has been loaded, adding an SDK flag and a live target platform to the path,
  /// guid and cross-platform flag held by the base type.
  /// </summary>
  public sealed class RdLoadedSqlProject : RdSqlProject
  {
    /// <summary>
    /// A plain value set once at construction, unlike TargetPlatform, which can change after
    /// binding.
    /// </summary>
    public bool IsSdkBased {get; private set;}
    /// <summary>
    /// A reactive property whose value may be null, which lets the platform be absent.
    /// </summary>
    private readonly JetBrains.Rd.Impl.RdProperty<RdTargetPlatform?> _TargetPlatform;
    public JetBrains.Collections.Viewable.IViewableProperty<RdTargetPlatform?> TargetPlatform
    {
      get
      {
        return _TargetPlatform;
      }
    }
    
    /// <summary>
    /// Used both by the public constructor and by Read; it validates the property, configures it
    /// and registers it as a bindable child.
    /// </summary>
    private RdLoadedSqlProject( bool isSdkBased, JetBrains.Rd.Impl.RdProperty<RdTargetPlatform?> targetPlatform, string projectFilePath, System.Guid guid, bool isCrossPlatform) : base(projectFilePath, guid, isCrossPlatform) {
      if(targetPlatform == null)
      {
        throw new System.ArgumentNullException("targetPlatform");}
      IsSdkBased = isSdkBased;
      _TargetPlatform = targetPlatform;
      _TargetPlatform.OptimizeNested = true;
      // This lets the property hold null without being rejected, which matches the nullable-struct
      // serializers it was built with.
      _TargetPlatform.ValueCanBeNull = true;
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("targetPlatform", _TargetPlatform));
    }
    
    /// <summary>
    /// Creates a new target platform property using the nullable enum serializers declared below,
    /// so the property starts without a value until one is set.
    /// </summary>
    public RdLoadedSqlProject(
      bool isSdkBased,
      string projectFilePath,
      System.Guid guid,
      bool isCrossPlatform
    ) : this(
      isSdkBased,
      new JetBrains.Rd.Impl.RdProperty<RdTargetPlatform?>(ReadRdTargetPlatformNullable, WriteRdTargetPlatformNullable),
      projectFilePath,
      guid,
      isCrossPlatform
    ) {}
    
    public override void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdLoadedSqlProject (");
      using (printer.IndentCookie())
      {
        printer.Print("isSdkBased = "); IsSdkBased.PrintEx(printer); printer.Println();
        printer.Print("targetPlatform = "); _TargetPlatform.PrintEx(printer); printer.Println();
        printer.Print("projectFilePath = "); ProjectFilePath.PrintEx(printer); printer.Println();
        printer.Print("guid = "); Guid.PrintEx(printer); printer.Println();
        printer.Print("isCrossPlatform = "); IsCrossPlatform.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    
    /// <summary>
    /// The stream order is id, then the three base fields, then IsSdkBased and the property. This
    /// differs from the constructor's parameter order, so the values are collected first and passed
    /// in afterwards.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdLoadedSqlProject> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) => 
    {
      var id = JetBrains.Rd.RdId.Read(reader);
      var projectFilePath = reader.ReadString();
      var guid = reader.ReadGuid();
      var isCrossPlatform = reader.ReadBool();
      var isSdkBased = reader.ReadBool();
      var targetPlatform = JetBrains.Rd.Impl.RdProperty<RdTargetPlatform?>.Read(ctx, reader, ReadRdTargetPlatformNullable, WriteRdTargetPlatformNullable);
      var _result = new RdLoadedSqlProject(isSdkBased, targetPlatform, projectFilePath, guid, isCrossPlatform);
      return _result.WithId(id);
    };
    
    /// <summary>
    /// Wraps the enum reader so it can also yield null; the writer below must use the matching
    /// wrapper, or the nullable marker would not line up.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdTargetPlatform?> ReadRdTargetPlatformNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct(JetBrains.Rd.Impl.Serializers.ReadEnum<RdTargetPlatform>);
    
    /// <summary>
    /// Mirrors Read exactly: id, path, guid, cross-platform flag, SDK flag, then the property.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<RdLoadedSqlProject> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdLoadedSqlProject value) => 
    {
      value.RdId.Write(writer);
      writer.Write(value.ProjectFilePath);
      writer.Write(value.Guid);
      writer.Write(value.IsCrossPlatform);
      writer.Write(value.IsSdkBased);
      JetBrains.Rd.Impl.RdProperty<RdTargetPlatform?>.Write(ctx, writer, value._TargetPlatform);
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<RdTargetPlatform?> WriteRdTargetPlatformNullable = JetBrains.Rd.Impl.SerializersEx.NullableStruct<RdTargetPlatform>(JetBrains.Rd.Impl.Serializers.WriteEnum<RdTargetPlatform>);
  }
}

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <summary>
  /// Another authentication choice with no data; like the integrated-security one, all instances
  /// are equal, hash to 0 and write no bytes.
  /// </summary>
  public sealed class RdNoAuthentication : RdAuthentication
  {
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdNoAuthentication) obj);
    }
    
    public bool Equals(RdNoAuthentication other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      return true;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var __r = 0;
        return __r;
      }
    }
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdNoAuthentication (");
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    public RdNoAuthentication() {}
    
    public static JetBrains.Rd.CtxReadDelegate<RdNoAuthentication> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) => 
    {
      var _result = new RdNoAuthentication();
      return _result;
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<RdNoAuthentication> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdNoAuthentication value) => 
    {
    };
  }
}

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <summary>
  /// The base of all operations: fixed identity data (Id, optional ParentId, Name and Environment)
  /// plus four reactive members (status, start time, end time and output list) that can change
  /// while the operation is bound.
  /// </summary>
  public abstract class RdOperation : JetBrains.Rd.Base.RdBindableBase
  {
    public System.Guid Id {get; private set;}
    /// <summary>
    /// Nullable, and the constructor does not check it, so an operation may have no parent.
    /// </summary>
    public System.Guid? ParentId {get; private set;}
    public string Name {get; private set;}
    public RdOperationEnvironment Environment {get; private set;}
    /// <summary>
    /// Protected so derived operation types can reach the concrete property directly, while outside
    /// code sees only the viewable interface.
    /// </summary>
    protected readonly JetBrains.Rd.Impl.RdProperty<RdOperationStatus> _Status;
    public JetBrains.Collections.Viewable.IViewableProperty<RdOperationStatus> Status
    {
      get
      {
        return _Status;
      }
    }
    protected readonly JetBrains.Rd.Impl.RdProperty<System.DateTime> _StartTime;
    public JetBrains.Collections.Viewable.IViewableProperty<System.DateTime> StartTime
    {
      get
      {
        return _StartTime;
      }
    }
    protected readonly JetBrains.Rd.Impl.RdProperty<System.DateTime> _EndTime;
    public JetBrains.Collections.Viewable.IViewableProperty<System.DateTime> EndTime
    {
      get
      {
        return _EndTime;
      }
    }
    protected readonly JetBrains.Rd.Impl.RdList<RdOperationOutput> _Output;
    public JetBrains.Collections.Viewable.IViewableList<RdOperationOutput> Output
    {
      get
      {
        return _Output;
      }
    }
    
    /// <summary>
    /// Every reference argument is checked for null except ParentId; Id is a Guid, so any value,
    /// including Guid.Empty, is accepted.
    /// </summary>
    protected RdOperation( System.Guid id, System.Guid? parentId, string name, RdOperationEnvironment environment, JetBrains.Rd.Impl.RdProperty<RdOperationStatus> status, JetBrains.Rd.Impl.RdProperty<System.DateTime> startTime, JetBrains.Rd.Impl.RdProperty<System.DateTime> endTime, JetBrains.Rd.Impl.RdList<RdOperationOutput> output) {
      if(name == null)
      {
        throw new System.ArgumentNullException("name");}
      if(environment == null)
      {
        throw new System.ArgumentNullException("environment");}
      if(status == null)
      {
        throw new System.ArgumentNullException("status");}
      if(startTime == null)
      {
        throw new System.ArgumentNullException("startTime");}
      if(endTime == null)
      {
        throw new System.ArgumentNullException("endTime");}
      if(output == null)
      {
        throw new System.ArgumentNullException("output");}
      Id = id;
      ParentId = parentId;
      Name = name;
      Environment = environment;
      _Status = status;
      _StartTime = startTime;
      _EndTime = endTime;
      _Output = output;
      // This is set on all four reactive members before they are added as children.
      _Status.OptimizeNested = true;
      _StartTime.OptimizeNested = true;
      _EndTime.OptimizeNested = true;
      _Output.OptimizeNested = true;
      // The names given here label each child within this object, so the four must stay distinct.
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("status", _Status));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("startTime", _StartTime));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("endTime", _EndTime));
      BindableChildren.Add(new System.Collections.Generic.KeyValuePair<string, object>("output", _Output));
    }
    
    /// <summary>
    /// Reading is delegated to Polymorphic&lt;RdOperation&gt;, which picks the concrete subtype
    /// when it runs; RdOperation_Unknown.Read is handed to it as the reader for the abstract case.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdOperation> Read = JetBrains.Rd.Impl.Polymorphic<RdOperation>.ReadAbstract(RdOperation_Unknown.Read);
    
    /// <summary>
    /// Writing also goes through Polymorphic, so the concrete subtype decides what gets written
    /// after the type information.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<RdOperation> Write = JetBrains.Rd.Impl.Polymorphic<RdOperation>.Write;
  }
}

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <summary>
  /// An ordered list of key/value parts describing an operation's environment. It is compared by
  /// content, and nothing rejects duplicate keys.
  /// </summary>
  public sealed class RdOperationEnvironment : JetBrains.Rd.Base.IPrintable, System.IEquatable<RdOperationEnvironment>
  {
    public System.Collections.Generic.List<RdOperationEnvironmentPart> Parts {get; private set;}
    
    public RdOperationEnvironment(System.Collections.Generic.List<RdOperationEnvironmentPart> parts)
    {
      if (parts == null) throw new System.ArgumentNullException("parts");
      Parts = parts;
    }
    public void Deconstruct(out System.Collections.Generic.List<RdOperationEnvironmentPart> parts)
    {
      parts = Parts;
    }
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdOperationEnvironment) obj);
    }
    
    public bool Equals(RdOperationEnvironment other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Order-sensitive: the same parts in a different order are not equal. Each part is compared
      // with its own Equals.
      return Parts.SequenceEqual(other.Parts);
    }
    
    /// <summary>
    /// Starting from 0, the result is just 0 * 31 + the content hash of Parts, that is, the list's
    /// content hash.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        var __r = 0;
        __r = __r * 31 + Parts.ContentHashCode();
        return __r;
      }
    }
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdOperationEnvironment (");
      using (printer.IndentCookie())
      {
        printer.Print("parts = "); Parts.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    
    public static JetBrains.Rd.CtxReadDelegate<RdOperationEnvironment> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) => 
    {
      var parts = ReadRdOperationEnvironmentPartList(ctx, reader);
      var _result = new RdOperationEnvironment(parts);
      return _result;
    };
    
    /// <summary>
    /// Builds the list reader from the part's Read, so each element is read as a key followed by a
    /// value.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<System.Collections.Generic.List<RdOperationEnvironmentPart>> ReadRdOperationEnvironmentPartList = JetBrains.Rd.Impl.SerializersEx.List(RdOperationEnvironmentPart.Read);
    
    public static JetBrains.Rd.CtxWriteDelegate<RdOperationEnvironment> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdOperationEnvironment value) => 
    {
      WriteRdOperationEnvironmentPartList(ctx, writer, value.Parts);
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<System.Collections.Generic.List<RdOperationEnvironmentPart>> WriteRdOperationEnvironmentPartList = JetBrains.Rd.Impl.SerializersEx.List(RdOperationEnvironmentPart.Write);
  }
}

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <summary>
  /// A single key/value string pair; both strings are required to be non-null, though empty strings
  /// pass.
  /// </summary>
  public sealed class RdOperationEnvironmentPart : JetBrains.Rd.Base.IPrintable, System.IEquatable<RdOperationEnvironmentPart>
  {
    public string Key {get; private set;}
    public string Value {get; private set;}
    
    public RdOperationEnvironmentPart(string key, string value)
    {
      if (key == null) throw new System.ArgumentNullException("key");
      if (value == null) throw new System.ArgumentNullException("value");
      Key = key;
      Value = value;
    }
    public void Deconstruct(out string key, out string value)
    {
      key = Key;
      value = Value;
    }
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdOperationEnvironmentPart) obj);
    }
    
    public bool Equals(RdOperationEnvironmentPart other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // The string == operator compares by ordinal value and is case-sensitive, so "A" and "a"
      // differ.
      return Key == other.Key && Value == other.Value;
    }
    
    /// <summary>
    /// For example, a key hash k and a value hash v give (0 * 31 + k) * 31 + v = 31k + v, wrapping
    /// on overflow.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        var __r = 0;
        __r = __r * 31 + Key.GetHashCode();
        __r = __r * 31 + Value.GetHashCode();
        return __r;
      }
    }
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdOperationEnvironmentPart (");
      using (printer.IndentCookie())
      {
        printer.Print("key = "); Key.PrintEx(printer); printer.Println();
        printer.Print("value = "); Value.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    
    /// <summary>
    /// The key is read before the value, matching the order in Write; swapping one side would
    /// silently exchange the two.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdOperationEnvironmentPart> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) => 
    {
      var key = reader.ReadString();
      var value = reader.ReadString();
      var _result = new RdOperationEnvironmentPart(key, value);
      return _result;
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<RdOperationEnvironmentPart> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdOperationEnvironmentPart value) => 
    {
      writer.Write(value.Key);
      writer.Write(value.Value);
    };
  }
}

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
  /// <summary>
  /// One output entry of an operation: a non-null message text and its kind.
  /// </summary>
  public sealed class RdOperationOutput : JetBrains.Rd.Base.IPrintable, System.IEquatable<RdOperationOutput>
  {
    public string Message {get; private set;}
    public RdOutputKind Kind {get; private set;}
    
    public RdOperationOutput(string message, RdOutputKind kind)
    {
      if (message == null) throw new System.ArgumentNullException("message");
      Message = message;
      Kind = kind;
    }
    public void Deconstruct(out string message, out RdOutputKind kind)
    {
      message = Message;
      kind = Kind;
    }
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdOperationOutput) obj);
    }
    
    public bool Equals(RdOperationOutput other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // The two entries are equal only when both the message text and the kind match.
      return Message == other.Message && Kind == other.Kind;
    }
    
    /// <summary>
    /// The kind adds its numeric value: with a message hash of m and a kind value of 2, the result
    /// is m * 31 + 2, wrapping on overflow.
    /// </summary>
    public override int GetHashCode()
    {
      unchecked
      {
        var __r = 0;
        __r = __r * 31 + Message.GetHashCode();
        __r = __r * 31 + (int) Kind;
        return __r;
      }
    }
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdOperationOutput (");
      using (printer.IndentCookie())
      {
        printer.Print("message = "); Message.PrintEx(printer); printer.Println();
        printer.Print("kind = "); Kind.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    
    
    public static JetBrains.Rd.CtxReadDelegate<RdOperationOutput> Read = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeReader reader) => 
    {
      var message = reader.ReadString();
      // The kind travels as a plain int, and the cast accepts any number read, so the stream must
      // hold a value the writer produced from an RdOutputKind.
      var kind = (RdOutputKind)reader.ReadInt();
      var _result = new RdOperationOutput(message, kind);
      return _result;
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<RdOperationOutput> Write = (JetBrains.Rd.SerializationCtx ctx, JetBrains.Serialization.UnsafeWriter writer, RdOperationOutput value) => 
    {
      writer.Write(value.Message);
      writer.Write((int) value.Kind);
    };
  }
}
