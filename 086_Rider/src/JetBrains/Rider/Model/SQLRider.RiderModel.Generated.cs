/*
 * Defines three immutable value records that are sent over the Rd protocol. Two are database
 * reference locations: one adds a database name and an optional database variable to a
 * suppress-errors flag held by their base class, and the other also adds a server name and a
 * server variable. The third is an edit variable identified by a project id and an id. Each type
 * has a static Read delegate and a Write delegate that must handle the same fields in the same
 * order, so that what one side writes the other rebuilds field for field. Equality, hashing and
 * printing all cover the same fields, so instances that compare equal also hash and print alike.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Model
{
  /// <summary>
  /// Points at a database on another server. ServerVariable is required here, while
  /// DatabaseVariable may be null.
  /// </summary>
  public sealed class RdDifferentDatabaseDifferentServerReferenceLocation : RdDatabaseReferenceLocation
  {
    [JetBrains.Annotations.NotNull]
    public string DatabaseName { get; private set; }
    [JetBrains.Annotations.CanBeNull]
    public string DatabaseVariable { get; private set; }
    [JetBrains.Annotations.NotNull]
    public string ServerName { get; private set; }
    [JetBrains.Annotations.NotNull]
    public string ServerVariable { get; private set; }
    
    /// <summary>
    /// The three required strings are checked before any property is set, so a null throws
    /// ArgumentNullException before a partial object can exist. The flag goes straight to the base
    /// constructor.
    /// </summary>
    public RdDifferentDatabaseDifferentServerReferenceLocation ([JetBrains.Annotations.NotNull] string databaseName, [JetBrains.Annotations.CanBeNull] string databaseVariable, [JetBrains.Annotations.NotNull] string serverName, [JetBrains.Annotations.NotNull] string serverVariable, bool suppressReferenceErrors) : base(suppressReferenceErrors)
    {
      if (databaseName == null) throw new System.ArgumentNullException("databaseName");
      if (serverName == null) throw new System.ArgumentNullException("serverName");
      if (serverVariable == null) throw new System.ArgumentNullException("serverVariable");
      DatabaseName = databaseName;
      DatabaseVariable = databaseVariable;
      ServerName = serverName;
      ServerVariable = serverVariable;
    }
    
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      // Comparing exact runtime types rejects other RdDatabaseReferenceLocation subclasses even
      // when their shared flag matches. This keeps the comparison symmetric in both directions.
      if (obj.GetType() != GetType()) return false;
      return Equals((RdDifferentDatabaseDifferentServerReferenceLocation) obj);
    }
    
    public bool Equals(RdDifferentDatabaseDifferentServerReferenceLocation other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // String == compares by ordinal value. The static Equals call accepts null on either side
      // for the optional variable, so two null variables count as equal.
      return DatabaseName == other.DatabaseName && Equals(DatabaseVariable, other.DatabaseVariable) && ServerName == other.ServerName && ServerVariable == other.ServerVariable && SuppressReferenceErrors == other.SuppressReferenceErrors;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Each step multiplies the running total by 31 and adds the next field's hash, so the
        // order of fields changes the result. unchecked lets overflow wrap around instead of
        // throwing. A null DatabaseVariable contributes 0, which agrees with Equals treating two
        // nulls as equal.
        hash = hash * 31 + DatabaseName.GetHashCode();
        hash = hash * 31 + (DatabaseVariable != null ? DatabaseVariable.GetHashCode() : 0);
        hash = hash * 31 + ServerName.GetHashCode();
        hash = hash * 31 + ServerVariable.GetHashCode();
        hash = hash * 31 + SuppressReferenceErrors.GetHashCode();
        return hash;
      }
    }
    
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdDifferentDatabaseDifferentServerReferenceLocation (");
      // Disposing the cookie at the end of the using block restores the indent level. The closing
      // parenthesis therefore prints at the same level as the type name.
      using (printer.IndentCookie())
      {
        printer.Print("databaseName = "); DatabaseName.PrintEx(printer); printer.Println();
        printer.Print("databaseVariable = "); DatabaseVariable.PrintEx(printer); printer.Println();
        printer.Print("serverName = "); ServerName.PrintEx(printer); printer.Println();
        printer.Print("serverVariable = "); ServerVariable.PrintEx(printer); printer.Println();
        printer.Print("suppressReferenceErrors = "); SuppressReferenceErrors.PrintEx(printer); printer.Println();
      }
      printer.Print(")");
    }
    
    public override string ToString()
    {
      // ToString reuses Print through a single-line printer, so the text shows the same fields as
      // the multi-line form.
      var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
      Print(printer);
      return printer.ToString();
    }

    /// <summary>
    /// The flag is read first and the strings follow in exactly the order Write emits them.
    /// Reordering either delegate alone would shift every later field in the stream. The lambda
    /// looks up ReadStringNullable only when it runs, so declaring that field further down is
    /// harmless.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdDifferentDatabaseDifferentServerReferenceLocation> Read = (ctx, reader) =>
    {
      var suppressReferenceErrors = reader.ReadBool();
      var databaseName = reader.ReadString();
      var databaseVariable = ReadStringNullable(ctx, reader);
      var serverName = reader.ReadString();
      var serverVariable = reader.ReadString();
      return new RdDifferentDatabaseDifferentServerReferenceLocation(databaseName, databaseVariable, serverName, serverVariable, suppressReferenceErrors);
    };
    
    /// <summary>
    /// Wraps the plain string reader in the Rd library's nullable-class serializer, so the optional
    /// DatabaseVariable can be read back as null.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<string> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.ReadString);
    
    /// <summary>
    /// Must stay in step with Read: flag, database name, nullable database variable, server name,
    /// server variable.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<RdDifferentDatabaseDifferentServerReferenceLocation> Write = (ctx, writer, value) =>
    {
      writer.Write(value.SuppressReferenceErrors);
      writer.Write(value.DatabaseName);
      WriteStringNullable(ctx, writer, value.DatabaseVariable);
      writer.Write(value.ServerName);
      writer.Write(value.ServerVariable);
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<string> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.WriteString);
  }
}

namespace JetBrains.Rider.Model
{
  /// <summary>
  /// Points at another database on the current server, so only the database name and its optional
  /// variable are carried.
  /// </summary>
  public sealed class RdDifferentDatabaseSameServerReferenceLocation : RdDatabaseReferenceLocation
  {
    [JetBrains.Annotations.NotNull]
    public string DatabaseName { get; private set; }
    [JetBrains.Annotations.CanBeNull]
    public string DatabaseVariable { get; private set; }
    
    /// <summary>
    /// Only databaseName is null-checked. The optional variable may be null, and the flag is handed
    /// to the base class.
    /// </summary>
    public RdDifferentDatabaseSameServerReferenceLocation ([JetBrains.Annotations.NotNull] string databaseName, [JetBrains.Annotations.CanBeNull] string databaseVariable, bool suppressReferenceErrors) : base(suppressReferenceErrors)
    {
      if (databaseName == null) throw new System.ArgumentNullException("databaseName");
      DatabaseName = databaseName;
      DatabaseVariable = databaseVariable;
    }
    
    
    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdDifferentDatabaseSameServerReferenceLocation) obj);
    }
    
    public bool Equals(RdDifferentDatabaseSameServerReferenceLocation other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Same rules as the other location type: ordinal string comparison, null-tolerant comparison
      // of the optional variable, and the inherited flag included.
      return DatabaseName == other.DatabaseName && Equals(DatabaseVariable, other.DatabaseVariable) && SuppressReferenceErrors == other.SuppressReferenceErrors;
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // With three fields the result is (h(name) * 31 + h(variable or 0)) * 31 + h(flag),
        // wrapping silently on overflow.
        hash = hash * 31 + DatabaseName.GetHashCode();
        hash = hash * 31 + (DatabaseVariable != null ? DatabaseVariable.GetHashCode() : 0);
        hash = hash * 31 + SuppressReferenceErrors.GetHashCode();
        return hash;
      }
    }
    
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdDifferentDatabaseSameServerReferenceLocation (");
      using (printer.IndentCookie())
      {
        printer.Print("databaseName = "); DatabaseName.PrintEx(printer); printer.Println();
        printer.Print("databaseVariable = "); DatabaseVariable.PrintEx(printer); printer.Println();
        printer.Print("suppressReferenceErrors = "); SuppressReferenceErrors.PrintEx(printer); printer.Println();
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
    /// Reads three values: the flag, the name, then the nullable variable. Write must emit them in
    /// this same order.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdDifferentDatabaseSameServerReferenceLocation> Read = (ctx, reader) =>
    {
      var suppressReferenceErrors = reader.ReadBool();
      var databaseName = reader.ReadString();
      var databaseVariable = ReadStringNullable(ctx, reader);
      return new RdDifferentDatabaseSameServerReferenceLocation(databaseName, databaseVariable, suppressReferenceErrors);
    };
    
    public static JetBrains.Rd.CtxReadDelegate<string> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.ReadString);
    
    /// <summary>
    /// Writes the fields in the order Read expects them. The nullable writer is what lets a null
    /// DatabaseVariable be encoded.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<RdDifferentDatabaseSameServerReferenceLocation> Write = (ctx, writer, value) =>
    {
      writer.Write(value.SuppressReferenceErrors);
      writer.Write(value.DatabaseName);
      WriteStringNullable(ctx, writer, value.DatabaseVariable);
    };
    
    public static JetBrains.Rd.CtxWriteDelegate<string> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.WriteString);
  }
}

namespace JetBrains.Rider.Model
{
  /// <summary>
  /// Unlike the location types it has no base class. It implements IEquatable directly and compares
  /// all four fields, including the optional DefaultValue.
  /// </summary>
  public sealed class RdEditVariable : IPrintable, System.IEquatable<RdEditVariable>
  {
    public int ProjectId { get; private set; }
    public int Id { get; private set; }
    [JetBrains.Annotations.NotNull]
    public string Name { get; private set; }
    [JetBrains.Annotations.CanBeNull]
    public string DefaultValue { get; private set; }

    /// <summary>
    /// Only name is validated. The two ids take any int, including zero and negative values, and
    /// defaultValue may be null.
    /// </summary>
    public RdEditVariable(int projectId, int id, [JetBrains.Annotations.NotNull] string name, [JetBrains.Annotations.CanBeNull] string defaultValue)
    {
      if (name == null) throw new System.ArgumentNullException("name");
      ProjectId = projectId;
      Id = id;
      Name = name;
      DefaultValue = defaultValue;
    }
    
    /// <summary>
    /// Lets callers unpack all four values at once, for example var (p, i, n, d) = variable; d may
    /// be null.
    /// </summary>
    public void Deconstruct(out int projectId, out int id, [JetBrains.Annotations.NotNull] out string name, [JetBrains.Annotations.CanBeNull] out string defaultValue)
    {
      projectId = ProjectId;
      id = Id;
      name = Name;
      defaultValue = DefaultValue;
    }

    public override bool Equals(object obj)
    {
      if (ReferenceEquals(null, obj)) return false;
      if (ReferenceEquals(this, obj)) return true;
      if (obj.GetType() != GetType()) return false;
      return Equals((RdEditVariable) obj);
    }
    
    public bool Equals(RdEditVariable other)
    {
      if (ReferenceEquals(null, other)) return false;
      if (ReferenceEquals(this, other)) return true;
      // Both int ids must match exactly. The nullable DefaultValue is compared so that two nulls
      // are equal, while a null and an empty string are not.
      return ProjectId == other.ProjectId && Id == other.Id && Name == other.Name && Equals(DefaultValue, other.DefaultValue);
    }
    
    public override int GetHashCode()
    {
      unchecked
      {
        var hash = 0;
        // Example: with ProjectId 1 and Id 2, the int hashes are the values themselves, so the
        // total goes from 0 to 1, then to 1 * 31 + 2 = 33. After that it becomes 33 * 31 plus the
        // name's hash, and so on.
        hash = hash * 31 + ProjectId.GetHashCode();
        hash = hash * 31 + Id.GetHashCode();
        hash = hash * 31 + Name.GetHashCode();
        hash = hash * 31 + (DefaultValue != null ? DefaultValue.GetHashCode() : 0);
        return hash;
      }
    }
    
    public void Print(JetBrains.Rd.Util.PrettyPrinter printer)
    {
      printer.Println("RdEditVariable (");
      using (printer.IndentCookie())
      {
        printer.Print("projectId = "); ProjectId.PrintEx(printer); printer.Println();
        printer.Print("id = "); Id.PrintEx(printer); printer.Println();
        printer.Print("name = "); Name.PrintEx(printer); printer.Println();
        printer.Print("defaultValue = "); DefaultValue.PrintEx(printer); printer.Println();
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
    /// Reads the two ints first, then the required name, then the nullable default value. Any
    /// change must be mirrored in Write below.
    /// </summary>
    public static JetBrains.Rd.CtxReadDelegate<RdEditVariable> Read = (ctx, reader) =>
    {
      var projectId = reader.ReadInt();
      var id = reader.ReadInt();
      var name = reader.ReadString();
      var defaultValue = ReadStringNullable(ctx, reader);
      return new RdEditVariable(projectId, id, name, defaultValue);
    };

    public static JetBrains.Rd.CtxReadDelegate<string> ReadStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.ReadString);

    /// <summary>
    /// Emits ProjectId, Id and Name directly, then DefaultValue through the nullable writer, so
    /// that a missing default survives the round trip.
    /// </summary>
    public static JetBrains.Rd.CtxWriteDelegate<RdEditVariable> Write = (ctx, writer, value) =>
    {
      writer.Write(value.ProjectId);
      writer.Write(value.Id);
      writer.Write(value.Name);
      WriteStringNullable(ctx, writer, value.DefaultValue);
    };

    public static JetBrains.Rd.CtxWriteDelegate<string> WriteStringNullable = JetBrains.Rd.Impl.SerializersEx.NullableClass<string>(JetBrains.Rd.Impl.Serializers.WriteString);
  }
}
