#pragma warning disable 1591

using System.Linq;
using JetBrains.Collections;
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated {
  /// <summary>
  /// Credentials for one authentication variant: an immutable user and password pair that compares
  /// by value and is sent as two strings.
  /// </summary>
  public sealed class RdActiveDirectoryPasswordAuthentication : global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdAuthentication
  {
    public string User { get; private set;}
    public string Password { get; private set;}
    public RdActiveDirectoryPasswordAuthentication
    (
      string user,
      string password
    )
    {
      // Both strings are required, and a null throws before any property is set, so Equals,
      // GetHashCode and Print can dereference User and Password without checks; empty strings are
      // accepted.
      if (user == null) throw new global::System.ArgumentNullException("user");
      if (password == null) throw new global::System.ArgumentNullException("password");
      User = user;
      Password = password;
    }
    #region Equals/GetHashCode
    public override bool Equals(object _obj)
    {
      if (_obj == null) return false;
      if (ReferenceEquals(this, _obj)) return true;
      // The runtime types must match exactly, so an object of any other RdAuthentication subtype
      // is never equal to this one.
      if (_obj.GetType() != this.GetType()) return false;
      
      return Equals((RdActiveDirectoryPasswordAuthentication) _obj);
    }
    public bool Equals(RdActiveDirectoryPasswordAuthentication other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // Uses ordinal string equality on both fields, so a difference in either field, including
      // letter case, makes the credentials unequal.
      return 
        User == other.User && 
        Password == other.Password;
    }
    public override int GetHashCode()
    {
      // Computes User hash * 31 + Password hash inside unchecked, so overflow wraps instead of
      // throwing. For example, hashes 2 and 5 give 67, and swapping them gives 157, so field order
      // changes the result.
      return unchecked(
        + User.GetHashCode()*31
        + Password.GetHashCode()
      );
    }
    #endregion
    #region Pretty printer
    /// <summary>
    /// Prints a header, then each field on its own line inside the indent cookie, then the closing
    /// parenthesis after the cookie is disposed and indentation is restored.
    /// </summary>
    public void Print(global::JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdActiveDirectoryPasswordAuthentication (");
      using (printer.IndentCookie())
      {
        printer.Print("user = "); User.PrintEx(printer); printer.Println();
        printer.Print("password = "); Password.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    public override string ToString()
    {
      // Reuses Print with a single-line printer, so ToString and the multi-line form list the same
      // fields.
      var printer = new global::JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    #endregion
    #region Serializer
    /// <summary>
    /// Reads user and then password, the order Write emits them; reordering either side would swap
    /// the two values on the receiving end. The constructor repeats its null checks on the values
    /// read.
    /// </summary>
    public static new global::JetBrains.Rd.CtxReadDelegate<RdActiveDirectoryPasswordAuthentication> Read = (ctx, reader) =>
    {
      var _user = reader.ReadString();
      var _password = reader.ReadString();
      return new RdActiveDirectoryPasswordAuthentication(_user, _password);
    };
    
    /// <summary>
    /// Writes only the two strings; unlike the operation types below, it writes no RdId.
    /// </summary>
    public static new global::JetBrains.Rd.CtxWriteDelegate<RdActiveDirectoryPasswordAuthentication> Write = (ctx, writer, value) =>
    {
      writer.Write(value.User);
      writer.Write(value.Password);
    };
    #endregion
    
  }
}
namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated {
  /// <summary>
  /// Base of the authentication variants; it holds no data, and its protected constructor means
  /// only subclasses can be created.
  /// </summary>
  public abstract class RdAuthentication
  {
    protected RdAuthentication () {}
    /// <summary>
    /// Reads through Polymorphic, which selects a concrete subtype's reader;
    /// RdAuthentication_Unknown.Read is passed as the fallback reader for this abstract type.
    /// </summary>
    public static global::JetBrains.Rd.CtxReadDelegate<RdAuthentication> Read = global::JetBrains.Rd.Impl.Polymorphic<RdAuthentication>.ReadAbstract(RdAuthentication_Unknown.Read);
    /// <summary>
    /// Writing is delegated to Polymorphic, so any subtype is serialized through this one delegate
    /// and decoded by the matching Read above.
    /// </summary>
    public static global::JetBrains.Rd.CtxWriteDelegate<RdAuthentication> Write = global::JetBrains.Rd.Impl.Polymorphic<RdAuthentication>.Write;
  }
}
namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated {
  /// <summary>
  /// A subtype with no fields, produced by the fallback reader of RdAuthentication, so every
  /// instance behaves the same.
  /// </summary>
  public sealed class RdAuthentication_Unknown : global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdAuthentication
  {
    #region Equals/GetHashCode
    public override bool Equals(object _obj)
    {
      if (_obj == null) return false;
      if (ReferenceEquals(this, _obj)) return true;
      if (_obj.GetType() != this.GetType()) return false;
      
      return Equals((RdAuthentication_Unknown) _obj);
    }
    public bool Equals(RdAuthentication_Unknown other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // With no fields, any two instances are equal; only the earlier null and exact-type checks
      // can return false.
      return 
        true;
    }
    public override int GetHashCode()
    {
      // Returns a constant hash of 0, consistent with all instances being equal.
      return unchecked(
              0
      );
    }
    #endregion
    #region Pretty printer
    public void Print(global::JetBrains.Rd.Util.PrettyPrinter printer)
    {
      // Prints only the header and the closing parenthesis, with no indent block, since there are
      // no fields.
      printer.Println("RdAuthentication_Unknown (");
      printer.Print(")");
    }
    public override string ToString()
    {
      var printer = new global::JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    #endregion
    #region Serializer
    /// <summary>
    /// Consumes no bytes and returns a new empty instance, matching Write, which emits nothing.
    /// </summary>
    public static new global::JetBrains.Rd.CtxReadDelegate<RdAuthentication_Unknown> Read = (ctx, reader) =>
    {
      return new RdAuthentication_Unknown();
    };
    
    public static new global::JetBrains.Rd.CtxWriteDelegate<RdAuthentication_Unknown> Write = (ctx, writer, value) =>
    {
    };
    #endregion
  }
}
namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated {
  /// <summary>
  /// Build-project operation; beyond RdOperation it adds only its printer and serializers. These
  /// cover the id, parent id, name and environment, plus the status, start time, end time and
  /// output members.
  /// </summary>
  public sealed class RdBuildProject : global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperation
  {
    /// <summary>
    /// Private constructor used by Read; it receives reactive members that were already
    /// deserialized and hands them to the base as they are.
    /// </summary>
    private RdBuildProject
    (
      global::System.Guid id,
      global::System.Guid? parentId,
      string name,
      global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment environment,
      global::JetBrains.Rd.Impl.RdProperty<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationStatus> status,
      global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime> startTime,
      global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime> endTime,
      global::JetBrains.Rd.Impl.RdList<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationOutput> output
    ) : base
    (
      id,
      parentId,
      name,
      environment,
      status,
      startTime,
      endTime,
      output
    )
    {
    }
    /// <summary>
    /// Public constructor for a new operation: the caller supplies identity, parent, name and
    /// environment. It creates fresh status, start-time and end-time properties and a new output
    /// list, each wired with the serializers Read uses.
    /// </summary>
    public RdBuildProject
    (
      global::System.Guid id,
      global::System.Guid? parentId,
      string name,
      global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment environment
    ) : this
    (
      id,
      parentId,
      name,
      environment,
      new global::JetBrains.Rd.Impl.RdProperty<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationStatus>(ReadRdOperationStatus, WriteRdOperationStatus),
      new global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime>(global::JetBrains.Rd.Impl.Serializers.ReadDateTime, global::JetBrains.Rd.Impl.Serializers.WriteDateTime),
      new global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime>(global::JetBrains.Rd.Impl.Serializers.ReadDateTime, global::JetBrains.Rd.Impl.Serializers.WriteDateTime),
      new global::JetBrains.Rd.Impl.RdList<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationOutput>(global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationOutput.Read, global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationOutput.Write, 1)
    )
    {
    }
    #region Constructor printer
    /// <summary>
    /// Prints the four plain fields, then the reactive members through their backing fields
    /// _Status, _StartTime, _EndTime and _Output, one per indented line.
    /// </summary>
    public override void Print(global::JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdBuildProject (");
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("parentId = "); ParentId.PrintEx(printer); printer.Println();
        printer.Print("name = "); Name.PrintEx(printer); printer.Println();
        printer.Print("environment = "); Environment.PrintEx(printer); printer.Println();
        printer.Print("status = "); _Status.PrintEx(printer); printer.Println();
        printer.Print("startTime = "); _StartTime.PrintEx(printer); printer.Println();
        printer.Print("endTime = "); _EndTime.PrintEx(printer); printer.Println();
        printer.Print("output = "); _Output.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    public override string ToString()
    {
      var printer = new global::JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    #endregion
    #region Serializer
    /// <summary>
    /// Reads the RdId first, then the Guid id, optional parent id, name, environment, status, start
    /// time, end time and output, in exactly the order Write uses. WithId then gives the new object
    /// the identity read from the stream.
    /// </summary>
    public static new global::JetBrains.Rd.CtxReadDelegate<RdBuildProject> Read = (ctx, reader) => 
    {
      var id = global::JetBrains.Rd.RdId.Read(reader);
      var _id = reader.ReadGuid();
      // The parent id may be absent; the NullableStruct reader declared below decodes that case as
      // null.
      var _parentId = ReadGuidNullable(ctx, reader);
      var _name = reader.ReadString();
      var _environment = global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment.Read(ctx, reader);
      // Each reactive member is read with the same element serializers the public constructor
      // uses, so values set on these properties later are encoded the same way.
      var _status = global::JetBrains.Rd.Impl.RdProperty<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationStatus>.Read(ctx, reader, ReadRdOperationStatus, WriteRdOperationStatus);
      var _startTime = global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime>.Read(ctx, reader, global::JetBrains.Rd.Impl.Serializers.ReadDateTime, global::JetBrains.Rd.Impl.Serializers.WriteDateTime);
      var _endTime = global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime>.Read(ctx, reader, global::JetBrains.Rd.Impl.Serializers.ReadDateTime, global::JetBrains.Rd.Impl.Serializers.WriteDateTime);
      var _output = global::JetBrains.Rd.Impl.RdList<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationOutput>.Read(ctx, reader, global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationOutput.Read, global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationOutput.Write);
      return new RdBuildProject(_id, _parentId, _name, _environment, _status, _startTime, _endTime, _output).WithId(id);
    };
    /// <summary>
    /// Read refers to these static fields only when it runs, so declaring them after it is fine.
    /// The status reader decodes the enum through ReadEnum, and the public constructor also uses it
    /// for its status property.
    /// </summary>
    public static new global::JetBrains.Rd.CtxReadDelegate<global::System.Guid?> ReadGuidNullable = global::JetBrains.Rd.Impl.SerializersEx.NullableStruct(global::JetBrains.Rd.Impl.Serializers.ReadGuid);
    public static new global::JetBrains.Rd.CtxReadDelegate<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationStatus> ReadRdOperationStatus = global::JetBrains.Rd.Impl.Serializers.ReadEnum<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationStatus>;
    
    /// <summary>
    /// Mirrors Read: the RdId first, then the same eight values in the same order. Adding a field
    /// means changing both delegates together.
    /// </summary>
    public static new global::JetBrains.Rd.CtxWriteDelegate<RdBuildProject> Write = (ctx, writer, value) => 
    {
      value.RdId.Write(writer);
      writer.Write(value.Id);
      WriteGuidNullable(ctx, writer, value.ParentId);
      writer.Write(value.Name);
      global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment.Write(ctx, writer, value.Environment);
      global::JetBrains.Rd.Impl.RdProperty<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationStatus>.Write(ctx, writer, value._Status);
      global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime>.Write(ctx, writer, value._StartTime);
      global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime>.Write(ctx, writer, value._EndTime);
      global::JetBrains.Rd.Impl.RdList<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationOutput>.Write(ctx, writer, value._Output);
    };
    
    /// <summary>
    /// Writer counterparts of the optional parent id and status readers; each pair must use the
    /// same wrapper so both sides agree on the encoding.
    /// </summary>
    public static new global::JetBrains.Rd.CtxWriteDelegate<global::System.Guid?> WriteGuidNullable = global::JetBrains.Rd.Impl.SerializersEx.NullableStruct(global::JetBrains.Rd.Impl.Serializers.WriteGuid);
    public static new global::JetBrains.Rd.CtxWriteDelegate<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationStatus> WriteRdOperationStatus = global::JetBrains.Rd.Impl.Serializers.WriteEnum<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationStatus>;
    #endregion
    
  }
  /// <summary>
  /// Session exposing one remote call that takes an operation environment and returns a bool,
  /// alongside the cancel signal passed to the RdSession base.
  /// </summary>
  public sealed class RdCompareSession : global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdSession
  {
    /// <summary>
    /// The concrete RdCall stays private; the public Compare property exposes it only as an
    /// IRdEndpoint.
    /// </summary>
    private readonly global::JetBrains.Rd.Tasks.RdCall<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment, bool> _Compare;
    public global::JetBrains.Rd.Tasks.IRdEndpoint<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment, bool> Compare => _Compare;
    
    private RdCompareSession (
      global::JetBrains.Rd.Tasks.RdCall<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment, bool> compare,
      global::JetBrains.Rd.Impl.RdSignal<global::JetBrains.Core.Unit> cancel
    ) : base
    (
      cancel
    )
    {
      if (compare == null) throw new global::System.ArgumentNullException("compare");
      _Compare = compare;
      // The request serializers are NullableClass wrappers, so this flag lets the call carry a
      // null environment.
      _Compare.ValueCanBeNull = true;
      // Registering the call under the key "compare" makes it one of the session's bindable
      // children, so it is bound together with the session.
      BindableChildren.Add(new global::System.Collections.Generic.KeyValuePair<string, object>("compare", _Compare));
    }
    /// <summary>
    /// Constructor for a new session: it creates the call with nullable environment serializers and
    /// bool response serializers, and a cancel signal that carries Unit through the void
    /// serializers.
    /// </summary>
    public RdCompareSession
    (
    ) : this
    (
      new global::JetBrains.Rd.Tasks.RdCall<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment, bool>(ReadRdOperationEnvironmentNullable, WriteRdOperationEnvironmentNullable, global::JetBrains.Rd.Impl.Serializers.ReadBool, global::JetBrains.Rd.Impl.Serializers.WriteBool),
      new global::JetBrains.Rd.Impl.RdSignal<global::JetBrains.Core.Unit>(global::JetBrains.Rd.Impl.Serializers.ReadVoid, global::JetBrains.Rd.Impl.Serializers.WriteVoid)
    )
    {
    }
    
    #region Constructor printer
    /// <summary>
    /// Prints the compare call, then the cancel signal, which the base holds as _Cancel.
    /// </summary>
    public override void Print(global::JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdCompareSession (");
      using (printer.IndentCookie())
      {
        printer.Print("compare = "); _Compare.PrintEx(printer); printer.Println();
        printer.Print("cancel = "); _Cancel.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    public override string ToString()
    {
      var printer = new global::JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    #endregion
    #region Serializer
    /// <summary>
    /// Reads the RdId, then the cancel signal, then the compare call. This is the reverse of the
    /// constructor's parameter order, but it matches Write, and the stream order is what counts.
    /// </summary>
    public static new global::JetBrains.Rd.CtxReadDelegate<RdCompareSession> Read = (ctx, reader) => 
    {
      var id = global::JetBrains.Rd.RdId.Read(reader);
      var _cancel = global::JetBrains.Rd.Impl.RdSignal<global::JetBrains.Core.Unit>.Read(ctx, reader, global::JetBrains.Rd.Impl.Serializers.ReadVoid, global::JetBrains.Rd.Impl.Serializers.WriteVoid);
      var _compare = global::JetBrains.Rd.Tasks.RdCall<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment, bool>.Read(ctx, reader, ReadRdOperationEnvironmentNullable, WriteRdOperationEnvironmentNullable, global::JetBrains.Rd.Impl.Serializers.ReadBool, global::JetBrains.Rd.Impl.Serializers.WriteBool);
      return new RdCompareSession(_compare, _cancel).WithId(id);
    };
    
    /// <summary>
    /// Wraps RdOperationEnvironment.Read with NullableClass so a null request can be decoded, in
    /// line with ValueCanBeNull set in the constructor.
    /// </summary>
    public static new global::JetBrains.Rd.CtxReadDelegate<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment> ReadRdOperationEnvironmentNullable = global::JetBrains.Rd.Impl.SerializersEx.NullableClass(global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment.Read);
    
    /// <summary>
    /// Writes the RdId, cancel and compare in the same order Read consumes them.
    /// </summary>
    public static new global::JetBrains.Rd.CtxWriteDelegate<RdCompareSession> Write = (ctx, writer, value) => 
    {
      value.RdId.Write(writer);
      global::JetBrains.Rd.Impl.RdSignal<global::JetBrains.Core.Unit>.Write(ctx, writer, value._Cancel);
      global::JetBrains.Rd.Tasks.RdCall<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment, bool>.Write(ctx, writer, value._Compare);
    };
    
    /// <summary>
    /// Writer half of the nullable environment pair; Read and Write must both use the NullableClass
    /// wrapper for the encodings to line up.
    /// </summary>
    public static new global::JetBrains.Rd.CtxWriteDelegate<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment> WriteRdOperationEnvironmentNullable = global::JetBrains.Rd.Impl.SerializersEx.NullableClass(global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment.Write);
    #endregion
    
  }
}
namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated {
  /// <summary>
  /// Holds two RdPublishOption lists that are compared and hashed by content and serialized one
  /// after the other.
  /// </summary>
  public sealed class RdDeployOptions : global::JetBrains.Rd.Base.IPrintable, global::System.IEquatable<RdDeployOptions>
  {
    public System.Collections.Generic.List<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdPublishOption> GeneralOptions { get; private set;}
    public System.Collections.Generic.List<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdPublishOption> ObjectTypes { get; private set;}
    public RdDeployOptions
    (
      System.Collections.Generic.List<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdPublishOption> generalOptions,
      System.Collections.Generic.List<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdPublishOption> objectTypes
    )
    {
      // Both lists are required, though empty lists are allowed; a null throws
      // ArgumentNullException naming the parameter.
      if (generalOptions == null) throw new global::System.ArgumentNullException("generalOptions");
      if (objectTypes == null) throw new global::System.ArgumentNullException("objectTypes");
      // The lists are stored by reference as given, so the caller and this object share the same
      // list instances.
      GeneralOptions = generalOptions;
      ObjectTypes = objectTypes;
    }
    /// <summary>
    /// Supports tuple-style deconstruction, returning the same list references the properties hold.
    /// </summary>
    public void Deconstruct(out System.Collections.Generic.List<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdPublishOption> generalOptions, out System.Collections.Generic.List<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdPublishOption> objectTypes)
    {
      generalOptions = this.GeneralOptions;
      objectTypes = this.ObjectTypes;
    }
    #region Equals/GetHashCode
    public override bool Equals(object _obj)
    {
      if (_obj == null) return false;
      if (ReferenceEquals(this, _obj)) return true;
      if (_obj.GetType() != this.GetType()) return false;
      
      return Equals((RdDeployOptions) _obj);
    }
    public bool Equals(RdDeployOptions other)
    {
      if (other == null) return false;
      if (ReferenceEquals(this, other)) return true;
      
      // SequenceEqual compares elements pairwise in order using their Equals, so [A, B] and [B, A]
      // are unequal, as are lists of different lengths.
      return 
        GeneralOptions.SequenceEqual(other.GeneralOptions) && 
        ObjectTypes.SequenceEqual(other.ObjectTypes);
    }
    public override int GetHashCode()
    {
      // Combines the two lists' ContentHashCode values as general * 31 + objectTypes, wrapping on
      // overflow; for example, 3 and 4 give 97.
      return unchecked(
        + GeneralOptions.ContentHashCode()*31
        + ObjectTypes.ContentHashCode()
      );
    }
    #endregion
    #region Pretty printer
    /// <summary>
    /// Prints each list through PrintEx on its own indented line.
    /// </summary>
    public void Print(global::JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdDeployOptions (");
      using (printer.IndentCookie())
      {
        printer.Print("generalOptions = "); GeneralOptions.PrintEx(printer); printer.Println();
        printer.Print("objectTypes = "); ObjectTypes.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    public override string ToString()
    {
      var printer = new global::JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    #endregion
    #region Serializer
    /// <summary>
    /// Reads the general options list and then the object types list with the same list reader;
    /// swapping the order here or in Write would silently exchange the two sets.
    /// </summary>
    public static global::JetBrains.Rd.CtxReadDelegate<RdDeployOptions> Read = (ctx, reader) =>
    {
      var _generalOptions = ReadRdPublishOptionList(ctx, reader);
      var _objectTypes = ReadRdPublishOptionList(ctx, reader);
      return new RdDeployOptions(_generalOptions, _objectTypes);
    };
    /// <summary>
    /// List reader built from RdPublishOption.Read, used for both lists because they share an
    /// element type.
    /// </summary>
    public static global::JetBrains.Rd.CtxReadDelegate<System.Collections.Generic.List<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdPublishOption>> ReadRdPublishOptionList = global::JetBrains.Rd.Impl.SerializersEx.List(global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdPublishOption.Read);
    
    /// <summary>
    /// Writes general options and then object types, matching Read; as a plain value, this type
    /// writes no RdId.
    /// </summary>
    public static global::JetBrains.Rd.CtxWriteDelegate<RdDeployOptions> Write = (ctx, writer, value) =>
    {
      WriteRdPublishOptionList(ctx, writer, value.GeneralOptions);
      WriteRdPublishOptionList(ctx, writer, value.ObjectTypes);
    };
    /// <summary>
    /// Writer counterpart of the list reader, built from RdPublishOption.Write.
    /// </summary>
    public static global::JetBrains.Rd.CtxWriteDelegate<System.Collections.Generic.List<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdPublishOption>> WriteRdPublishOptionList = global::JetBrains.Rd.Impl.SerializersEx.List(global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdPublishOption.Write);
    #endregion
    
  }
}
namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated {
  /// <summary>
  /// Deploy-to-database operation; it has the same members and wire order as RdBuildProject and
  /// differs only in its type and printed name.
  /// </summary>
  public sealed class RdDeployToDatabase : global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperation
  {
    /// <summary>
    /// Receives reactive members already deserialized by Read and passes them to the base
    /// unchanged.
    /// </summary>
    private RdDeployToDatabase
    (
      global::System.Guid id,
      global::System.Guid? parentId,
      string name,
      global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment environment,
      global::JetBrains.Rd.Impl.RdProperty<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationStatus> status,
      global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime> startTime,
      global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime> endTime,
      global::JetBrains.Rd.Impl.RdList<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationOutput> output
    ) : base
    (
      id,
      parentId,
      name,
      environment,
      status,
      startTime,
      endTime,
      output
    )
    {
    }
    /// <summary>
    /// Creates fresh status, start-time, end-time and output members for a new deployment, using
    /// the serializers Read uses.
    /// </summary>
    public RdDeployToDatabase
    (
      global::System.Guid id,
      global::System.Guid? parentId,
      string name,
      global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment environment
    ) : this
    (
      id,
      parentId,
      name,
      environment,
      new global::JetBrains.Rd.Impl.RdProperty<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationStatus>(ReadRdOperationStatus, WriteRdOperationStatus),
      new global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime>(global::JetBrains.Rd.Impl.Serializers.ReadDateTime, global::JetBrains.Rd.Impl.Serializers.WriteDateTime),
      new global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime>(global::JetBrains.Rd.Impl.Serializers.ReadDateTime, global::JetBrains.Rd.Impl.Serializers.WriteDateTime),
      new global::JetBrains.Rd.Impl.RdList<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationOutput>(global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationOutput.Read, global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationOutput.Write, 1)
    )
    {
    }
    #region Constructor printer
    /// <summary>
    /// Lists the same fields as the build operation, under this type's name.
    /// </summary>
    public override void Print(global::JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdDeployToDatabase (");
      using (printer.IndentCookie())
      {
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("parentId = "); ParentId.PrintEx(printer); printer.Println();
        printer.Print("name = "); Name.PrintEx(printer); printer.Println();
        printer.Print("environment = "); Environment.PrintEx(printer); printer.Println();
        printer.Print("status = "); _Status.PrintEx(printer); printer.Println();
        printer.Print("startTime = "); _StartTime.PrintEx(printer); printer.Println();
        printer.Print("endTime = "); _EndTime.PrintEx(printer); printer.Println();
        printer.Print("output = "); _Output.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    public override string ToString()
    {
      var printer = new global::JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }
    #endregion
    #region Serializer
    /// <summary>
    /// Reads the RdId, id, parent id, name, environment, status, start time, end time and output,
    /// in the same order as Write; WithId restores the identity.
    /// </summary>
    public static new global::JetBrains.Rd.CtxReadDelegate<RdDeployToDatabase> Read = (ctx, reader) => 
    {
      var id = global::JetBrains.Rd.RdId.Read(reader);
      var _id = reader.ReadGuid();
      var _parentId = ReadGuidNullable(ctx, reader);
      var _name = reader.ReadString();
      var _environment = global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment.Read(ctx, reader);
      var _status = global::JetBrains.Rd.Impl.RdProperty<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationStatus>.Read(ctx, reader, ReadRdOperationStatus, WriteRdOperationStatus);
      var _startTime = global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime>.Read(ctx, reader, global::JetBrains.Rd.Impl.Serializers.ReadDateTime, global::JetBrains.Rd.Impl.Serializers.WriteDateTime);
      var _endTime = global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime>.Read(ctx, reader, global::JetBrains.Rd.Impl.Serializers.ReadDateTime, global::JetBrains.Rd.Impl.Serializers.WriteDateTime);
      var _output = global::JetBrains.Rd.Impl.RdList<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationOutput>.Read(ctx, reader, global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationOutput.Read, global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationOutput.Write);
      return new RdDeployToDatabase(_id, _parentId, _name, _environment, _status, _startTime, _endTime, _output).WithId(id);
    };
    /// <summary>
    /// Nullable Guid and enum readers for this type; Read uses them only when it runs, so their
    /// position after Read is fine.
    /// </summary>
    public static new global::JetBrains.Rd.CtxReadDelegate<global::System.Guid?> ReadGuidNullable = global::JetBrains.Rd.Impl.SerializersEx.NullableStruct(global::JetBrains.Rd.Impl.Serializers.ReadGuid);
    public static new global::JetBrains.Rd.CtxReadDelegate<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationStatus> ReadRdOperationStatus = global::JetBrains.Rd.Impl.Serializers.ReadEnum<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationStatus>;
    
    /// <summary>
    /// Must stay in step with Read, field for field and in the same order.
    /// </summary>
    public static new global::JetBrains.Rd.CtxWriteDelegate<RdDeployToDatabase> Write = (ctx, writer, value) => 
    {
      value.RdId.Write(writer);
      writer.Write(value.Id);
      WriteGuidNullable(ctx, writer, value.ParentId);
      writer.Write(value.Name);
      global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment.Write(ctx, writer, value.Environment);
      global::JetBrains.Rd.Impl.RdProperty<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationStatus>.Write(ctx, writer, value._Status);
      global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime>.Write(ctx, writer, value._StartTime);
      global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime>.Write(ctx, writer, value._EndTime);
      global::JetBrains.Rd.Impl.RdList<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationOutput>.Write(ctx, writer, value._Output);
    };
    
    /// <summary>
    /// Writer counterparts for the optional parent id and the status enum.
    /// </summary>
    public static new global::JetBrains.Rd.CtxWriteDelegate<global::System.Guid?> WriteGuidNullable = global::JetBrains.Rd.Impl.SerializersEx.NullableStruct(global::JetBrains.Rd.Impl.Serializers.WriteGuid);
    public static new global::JetBrains.Rd.CtxWriteDelegate<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationStatus> WriteRdOperationStatus = global::JetBrains.Rd.Impl.Serializers.WriteEnum<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationStatus>;
    #endregion
    
  }
}
namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated {
  /// <summary>
  /// Abstract operation that adds a string Result property to the RdOperation members; a subtype
  /// passes that property as the first constructor argument.
  /// </summary>
  public abstract class RdGenerateDeployScript : global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperation
  {
    /// <summary>
    /// Protected, so subclasses can reach it directly; from outside it is seen only as
    /// IViewableProperty&lt;string&gt;.
    /// </summary>
    protected readonly global::JetBrains.Rd.Impl.RdProperty<string> _Result;
    public global::JetBrains.Collections.Viewable.IViewableProperty<string> Result => _Result;
    
    protected RdGenerateDeployScript
    (
      global::JetBrains.Rd.Impl.RdProperty<string> result,
      global::System.Guid id,
      global::System.Guid? parentId,
      string name,
      global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationEnvironment environment,
      global::JetBrains.Rd.Impl.RdProperty<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationStatus> status,
      global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime> startTime,
      global::JetBrains.Rd.Impl.RdProperty<global::System.DateTime> endTime,
      global::JetBrains.Rd.Impl.RdList<global::JetBrains.Rider.Sqlproj.Worker.Frontend.Generated.RdOperationOutput> output
    ) : base
    (
      id,
      parentId,
      name,
      environment,
      status,
      startTime,
      endTime,
      output
    )
    {
      // Result is required; the remaining arguments go to the base first, so the base's own checks
      // run before this one.
      if (result == null) throw new global::System.ArgumentNullException("result");
      _Result = result;
      // OptimizeNested is set on the property before it is added to BindableChildren below.
      _Result.OptimizeNested = true;
      // Registered under the key "result", so it is bound with the operation along with the base's
      // members.
      BindableChildren.Add(new global::System.Collections.Generic.KeyValuePair<string, object>("result", _Result));
    }
    /// <summary>
    /// Polymorphic read for the abstract type, with RdGenerateDeployScript_Unknown.Read passed as
    /// the fallback reader, as in RdAuthentication.
    /// </summary>
    public static global::JetBrains.Rd.CtxReadDelegate<RdGenerateDeployScript> Read = global::JetBrains.Rd.Impl.Polymorphic<RdGenerateDeployScript>.ReadAbstract(RdGenerateDeployScript_Unknown.Read);
    /// <summary>
    /// Single write entry for any subtype, paired with Read above.
    /// </summary>
    public static global::JetBrains.Rd.CtxWriteDelegate<RdGenerateDeployScript> Write = global::JetBrains.Rd.Impl.Polymorphic<RdGenerateDeployScript>.Write;
  }
}
#pragma warning restore
