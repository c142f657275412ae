/*
 * Defines the value types that a SQL project backend exchanges over an Rd protocol: a batch of
 * project changes made of file changes (files to create with their text, paths to delete),
 * property changes and SQLCMD variable changes, plus a success result with no fields and a project
 * type that carries only a file path and an Rd id. Each data type checks its required arguments
 * for null in the constructor, keeps its values in read-only-from-outside properties, and offers
 * value equality, hashing and pretty printing. Static Read and Write delegates serialize the
 * fields in one fixed order. Container types call the Read and Write delegates of the types they
 * hold, so a whole change batch goes out and comes back through nested calls.
 */
using JetBrains.Annotations;
using JetBrains.Collections;
using JetBrains.Collections.Viewable;
using JetBrains.Diagnostics;
using JetBrains.Lifetimes;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Impl;
using JetBrains.Rd.Tasks;
using JetBrains.Rd.Util;
using JetBrains.Serialization;
using JetBrains.Threading;
using JetBrains.Util;
using JetBrains.Util.Interop;
using System;
using System.Collections.Generic;
using System.Linq;


// MelbeTra disable RedundantNameQualifier
// MelbeTra disable ConvertPropertyToExpressionBody
// MelbeTra disable ConvertIfDoToWhile
// MelbeTra disable RedundantUsingDirective
// MelbeTra disable RedundantOverriddenMember
// MelbeTra disable UnusedMember.Local
// MelbeTra disable UnusedVariable
// MelbeTra disable UnusedParameter.Local
#pragma warning disable CS0219             // Variable 'ByteArraySerializer' is assigned but its value is never used
#pragma warning disable CS0109             // Member "new" does not hide anything
#pragma warning disable CS1591             // XML commends
#pragma warning disable CS0067             // Unused event
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
    /// <summary>
    /// A result with no payload. Every instance is equal to every other, so it works as a plain
    /// success signal and carries nothing on the wire.
    /// </summary>
    public sealed class RdSqlProjectApplyChangesSucceeded : RdSqlProjectApplyChangesResult
    {
        /// <summary>
        /// Null and other runtime types are not equal, the same reference is equal, and anything
        /// left is passed to the typed Equals. The GetType comparison also keeps instances of
        /// different types from comparing equal through a shared base.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSqlProjectApplyChangesSucceeded)obj);
        }
        
        
        public bool Equals(RdSqlProjectApplyChangesSucceeded other)
        {
            // With no fields to compare, any non-null instance of this type is equal to this one.
            if (other == null) return false;
            return true;
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                // The hash is always 0, which fits equality: all instances are equal, so all must
                // hash alike.
                int hash = 0;
                return hash;
            }
        }
        
        /// <summary>
        /// Prints the type name, an indented block that stays empty because there are no fields,
        /// and the closing parenthesis.
        /// </summary>
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSqlProjectApplyChangesSucceeded (");
            using (printer.IndentCookie())
            {
            }
            printer.Print(")");
        }
        
        public override string ToString()
        {
            // Renders the same Print output through a single-line printer, so ToString and Print
            // never drift apart.
            var printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }
        
        
        /// <summary>
        /// Reads no bytes and returns a new instance. This stays correct only while Write also
        /// writes nothing; adding a field means changing both.
        /// </summary>
        public static CtxReadDelegate<RdSqlProjectApplyChangesSucceeded> Read = (ctx, reader) =>
        {
            var res = new RdSqlProjectApplyChangesSucceeded();
            return res;
        };
        
        /// <summary>
        /// Writes nothing, because the type has no state; the other side's Read must consume
        /// exactly zero bytes to stay in step.
        /// </summary>
        public static CtxWriteDelegate<RdSqlProjectApplyChangesSucceeded> Write = (ctx, writer, value) =>
        {
        };
    }
}
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
    /// <summary>
    /// A batch of project changes in three parts: file changes, a list of property values and
    /// variable changes. All three parts are required and cannot be null.
    /// </summary>
    public sealed class RdSqlProjectChanges : IPrintable, IEquatable<RdSqlProjectChanges>
    {
        [NotNull]
        public RdSqlProjectFilesChanges FilesChanges { get;private set; }
        
        [NotNull]
        public List<RdSqlProjectProperty> PropertiesChanges { get;private set; }
        
        [NotNull]
        public RdSqlProjectVariablesChanges VariablesChanges { get;private set; }
        
        public RdSqlProjectChanges([NotNull] RdSqlProjectFilesChanges filesChanges, [NotNull] List<RdSqlProjectProperty> propertiesChanges, [NotNull] RdSqlProjectVariablesChanges variablesChanges)
        {
            // Each argument is checked before any property is set, so a failed check leaves no
            // half-built object behind. The lists are stored as given, so changes the caller later
            // makes to them show through this object.
            if (filesChanges == null) throw new ArgumentNullException("filesChanges");
            if (propertiesChanges == null) throw new ArgumentNullException("propertiesChanges");
            if (variablesChanges == null) throw new ArgumentNullException("variablesChanges");
            
            FilesChanges = filesChanges;
            PropertiesChanges = propertiesChanges;
            VariablesChanges = variablesChanges;
        }
        
        /// <summary>
        /// Allows positional deconstruction, for example var (files, properties, variables) =
        /// changes, in the same order as the constructor.
        /// </summary>
        public void Deconstruct([NotNull] out RdSqlProjectFilesChanges filesChanges, [NotNull] out List<RdSqlProjectProperty> propertiesChanges, [NotNull] out RdSqlProjectVariablesChanges variablesChanges)
        {
            filesChanges = FilesChanges;
            propertiesChanges = PropertiesChanges;
            variablesChanges = VariablesChanges;
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSqlProjectChanges)obj);
        }
        
        
        public bool Equals(RdSqlProjectChanges other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            
            // File and variable changes are compared through their own Equals overrides by way of
            // object.Equals. Properties are compared element by element and in order, so the same
            // properties in a different order make the batches unequal.
            return Equals(FilesChanges, other.FilesChanges) && PropertiesChanges.SequenceEqual(other.PropertiesChanges) && Equals(VariablesChanges, other.VariablesChanges);
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 0;
                // Hash parts are folded as hash * 31 + part inside unchecked, so overflow wraps
                // and does not throw. With parts a, b, c the result is (a * 31 + b) * 31 + c. The
                // property list is hashed by its content to match the element-wise SequenceEqual
                // above.
                hash = hash * 31 + FilesChanges.GetHashCode();
                hash = hash * 31 + PropertiesChanges.ContentHashCode();
                hash = hash * 31 + VariablesChanges.GetHashCode();
                return hash;
            }
        }
        
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSqlProjectChanges (");
            using (printer.IndentCookie())
            {
                // Each field is printed on its own line inside the indented block; PrintEx prints
                // nested printable values, including the list, through the same printer.
                printer.Print("filesChanges = "); FilesChanges.PrintEx(printer); printer.Println();
                printer.Print("propertiesChanges = "); PropertiesChanges.PrintEx(printer); printer.Println();
                printer.Print("variablesChanges = "); VariablesChanges.PrintEx(printer); printer.Println();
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
        /// Reads the three parts in the same order Write emits them: file changes, then the
        /// property list, then variable changes. Changing the order on one side only breaks
        /// decoding of every later field.
        /// </summary>
        public static CtxReadDelegate<RdSqlProjectChanges> Read = (ctx, reader) =>
        {
            var FilesChanges = RdSqlProjectFilesChanges.Read(ctx, reader);
            var PropertiesChanges = ReadRdSqlProjectPropertyList(ctx, reader);
            var VariablesChanges = RdSqlProjectVariablesChanges.Read(ctx, reader);
            return new RdSqlProjectChanges(FilesChanges, PropertiesChanges, VariablesChanges);
        };
        /// <summary>
        /// The list reader is built once when the type is initialized. The Read lambda above looks
        /// up this static field only when it runs, so declaring it after Read is fine.
        /// </summary>
        public static CtxReadDelegate<List<RdSqlProjectProperty>> ReadRdSqlProjectPropertyList = RdSqlProjectProperty.Read.List();
        
        
        
        /// <summary>
        /// Writes the three parts in a fixed order that Read relies on. Value must not be null,
        /// because its properties are read directly.
        /// </summary>
        public static CtxWriteDelegate<RdSqlProjectChanges> Write = (ctx, writer, value) =>
        {
            RdSqlProjectFilesChanges.Write(ctx, writer, value.FilesChanges);
            WriteRdSqlProjectPropertyList(ctx, writer, value.PropertiesChanges);
            RdSqlProjectVariablesChanges.Write(ctx, writer, value.VariablesChanges);
        };
        /// <summary>
        /// List writer built from the element writer of RdSqlProjectProperty, mirroring
        /// ReadRdSqlProjectPropertyList.
        /// </summary>
        public static CtxWriteDelegate<List<RdSqlProjectProperty>>  WriteRdSqlProjectPropertyList = RdSqlProjectProperty.Write.List();
    }
}
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
    /// <summary>
    /// One file of the project: its path, its full text and two optional flags. A null flag means
    /// no value was given, which is kept apart from false.
    /// </summary>
    public sealed class RdSqlProjectFile : IPrintable, IEquatable<RdSqlProjectFile>
    {
        [NotNull]
        public string Path { get;private set; }
        
        [NotNull]
        public string Text { get;private set; }
        
        [CanBeNull]
        public bool? QuotedIdentifier { get;private set; }
        
        [CanBeNull]
        public bool? AnsiNulls { get;private set; }
        
        public RdSqlProjectFile([NotNull] string path, [NotNull] string text, [CanBeNull] bool? quotedIdentifier, [CanBeNull] bool? ansiNulls)
        {
            // Path and text are required; the two flags may be null and are stored unchecked.
            if (path == null) throw new ArgumentNullException("path");
            if (text == null) throw new ArgumentNullException("text");
            
            Path = path;
            Text = text;
            QuotedIdentifier = quotedIdentifier;
            AnsiNulls = ansiNulls;
        }
        
        public void Deconstruct([NotNull] out string path, [NotNull] out string text, [CanBeNull] out bool? quotedIdentifier, [CanBeNull] out bool? ansiNulls)
        {
            path = Path;
            text = Text;
            quotedIdentifier = QuotedIdentifier;
            ansiNulls = AnsiNulls;
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSqlProjectFile)obj);
        }
        
        
        public bool Equals(RdSqlProjectFile other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            
            // Strings are compared by value with ==. The nullable flags are compared with
            // object.Equals, so null equals only null, and true and false compare by value.
            return Path == other.Path && Text == other.Text && Equals(QuotedIdentifier, other.QuotedIdentifier) && Equals(AnsiNulls, other.AnsiNulls);
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 0;
                hash = hash * 31 + Path.GetHashCode();
                hash = hash * 31 + Text.GetHashCode();
                // A missing flag adds 0, and so does false, because a Boolean false hashes to 0
                // and true to 1. For Path hash p, Text hash t and both flags null, the result is
                // ((p * 31 + t) * 31 + 0) * 31 + 0. Null and false then hash alike but stay
                // unequal under Equals.
                hash = hash * 31 + (QuotedIdentifier.HasValue ? QuotedIdentifier.GetHashCode() : 0);
                hash = hash * 31 + (AnsiNulls.HasValue ? AnsiNulls.GetHashCode() : 0);
                return hash;
            }
        }
        
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSqlProjectFile (");
            using (printer.IndentCookie())
            {
                printer.Print("path = "); Path.PrintEx(printer); printer.Println();
                printer.Print("text = "); Text.PrintEx(printer); printer.Println();
                printer.Print("quotedIdentifier = "); QuotedIdentifier.PrintEx(printer); printer.Println();
                printer.Print("ansiNulls = "); AnsiNulls.PrintEx(printer); printer.Println();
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
        /// Field order on the wire is path, text, quotedIdentifier, ansiNulls, the same order Write
        /// uses. The two strings are read as plain non-nullable strings.
        /// </summary>
        public static CtxReadDelegate<RdSqlProjectFile> Read = (ctx, reader) =>
        {
            var path = reader.ReadString();
            var text = reader.ReadString();
            var quotedIdentifier = ReadBoolNullable(ctx, reader);
            var ansiNulls = ReadBoolNullable(ctx, reader);
            return new RdSqlProjectFile(path, text, quotedIdentifier, ansiNulls);
        };
        /// <summary>
        /// Wraps the bool reader so it can also decode a missing value, giving a bool? that may be
        /// null.
        /// </summary>
        public static CtxReadDelegate<bool?> ReadBoolNullable = JetBrains.Rd.Impl.Serializers.ReadBool.NullableStruct();
        
        
        
        /// <summary>
        /// Path and Text are written directly as non-null strings, which the constructor's null
        /// checks guarantee. The flags go through the nullable writer so null stays null on the
        /// other side.
        /// </summary>
        public static CtxWriteDelegate<RdSqlProjectFile> Write = (ctx, writer, value) =>
        {
            writer.Write(value.Path);
            writer.Write(value.Text);
            WriteBoolNullable(ctx, writer, value.QuotedIdentifier);
            WriteBoolNullable(ctx, writer, value.AnsiNulls);
        };
        /// <summary>
        /// Nullable counterpart of WriteBool, paired with ReadBoolNullable above.
        /// </summary>
        public static CtxWriteDelegate<bool?>  WriteBoolNullable = JetBrains.Rd.Impl.Serializers.WriteBool.NullableStruct();
    }
}
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
    /// <summary>
    /// The file part of a change batch: full file records to create and bare path strings to
    /// delete.
    /// </summary>
    public sealed class RdSqlProjectFilesChanges : IPrintable, IEquatable<RdSqlProjectFilesChanges>
    {
        [NotNull]
        public List<RdSqlProjectFile> FilesToCreate { get;private set; }
        
        [NotNull]
        public List<string> FilesToDelete { get;private set; }
        
        public RdSqlProjectFilesChanges([NotNull] List<RdSqlProjectFile> filesToCreate, [NotNull] List<string> filesToDelete)
        {
            // Both lists are required, but either may be empty, which means nothing to create or
            // nothing to delete.
            if (filesToCreate == null) throw new ArgumentNullException("filesToCreate");
            if (filesToDelete == null) throw new ArgumentNullException("filesToDelete");
            
            FilesToCreate = filesToCreate;
            FilesToDelete = filesToDelete;
        }
        
        public void Deconstruct([NotNull] out List<RdSqlProjectFile> filesToCreate, [NotNull] out List<string> filesToDelete)
        {
            filesToCreate = FilesToCreate;
            filesToDelete = FilesToDelete;
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSqlProjectFilesChanges)obj);
        }
        
        
        public bool Equals(RdSqlProjectFilesChanges other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            
            // Both lists are compared element by element and in order. Files use
            // RdSqlProjectFile.Equals, so two files with the same path but different text are not
            // equal.
            return FilesToCreate.SequenceEqual(other.FilesToCreate) && FilesToDelete.SequenceEqual(other.FilesToDelete);
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 0;
                // Same 31-multiplier fold as the other types, using list content hashes so equal
                // lists hash alike.
                hash = hash * 31 + FilesToCreate.ContentHashCode();
                hash = hash * 31 + FilesToDelete.ContentHashCode();
                return hash;
            }
        }
        
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSqlProjectFilesChanges (");
            using (printer.IndentCookie())
            {
                printer.Print("filesToCreate = "); FilesToCreate.PrintEx(printer); printer.Println();
                printer.Print("filesToDelete = "); FilesToDelete.PrintEx(printer); printer.Println();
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
        /// Reads the create list, then the delete list, the same order Write uses.
        /// </summary>
        public static CtxReadDelegate<RdSqlProjectFilesChanges> Read = (ctx, reader) =>
        {
            var FilesToCreate = ReadRdSqlProjectFileList(ctx, reader);
            var FilesToDelete = ReadStringList(ctx, reader);
            return new RdSqlProjectFilesChanges(FilesToCreate, FilesToDelete);
        };
        /// <summary>
        /// Element reader comes from RdSqlProjectFile.Read, so each file is decoded field by field
        /// as that type defines it.
        /// </summary>
        public static CtxReadDelegate<List<RdSqlProjectFile>> ReadRdSqlProjectFileList = RdSqlProjectFile.Read.List();
        public static CtxReadDelegate<List<string>> ReadStringList = JetBrains.Rd.Impl.Serializers.ReadString.List();
        
        
        
        /// <summary>
        /// Writes files to create before paths to delete; Read expects exactly this order.
        /// </summary>
        public static CtxWriteDelegate<RdSqlProjectFilesChanges> Write = (ctx, writer, value) =>
        {
            WriteRdSqlProjectFileList(ctx, writer, value.FilesToCreate);
            WriteStringList(ctx, writer, value.FilesToDelete);
        };
        public static CtxWriteDelegate<List<RdSqlProjectFile>>  WriteRdSqlProjectFileList = RdSqlProjectFile.Write.List();
        public static CtxWriteDelegate<List<string>>  WriteStringList = JetBrains.Rd.Impl.Serializers.WriteString.List();
    }
}
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
    /// <summary>
    /// A named property whose value is optional. A null value is kept as null through equality,
    /// hashing and serialization.
    /// </summary>
    public sealed class RdSqlProjectProperty : IPrintable, IEquatable<RdSqlProjectProperty>
    {
        [NotNull]
        public string Name { get;private set; }
        
        [CanBeNull]
        public string Value { get;private set; }
        
        public RdSqlProjectProperty([NotNull] string name, [CanBeNull] string value)
        {
            // Only the name is checked; a null value is allowed and stored as is.
            if (name == null) throw new ArgumentNullException("name");
            
            Name = name;
            Value = value;
        }
        
        public void Deconstruct([NotNull] out string name, [CanBeNull] out string value)
        {
            name = Name;
            value = Value;
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSqlProjectProperty)obj);
        }
        
        
        public bool Equals(RdSqlProjectProperty other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            
            // object.Equals handles a null value on either side, so two properties with the same
            // name and null values are equal.
            return Name == other.Name && Equals(Value, other.Value);
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 0;
                hash = hash * 31 + Name.GetHashCode();
                // A null value adds 0 to the hash. With name hash n and a null value the result is
                // n * 31.
                hash = hash * 31 + (Value != null ? Value.GetHashCode() : 0);
                return hash;
            }
        }
        
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSqlProjectProperty (");
            using (printer.IndentCookie())
            {
                printer.Print("name = "); Name.PrintEx(printer); printer.Println();
                printer.Print("value = "); Value.PrintEx(printer); printer.Println();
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
        /// Reads the name as a plain string and then the value through a nullable reader, matching
        /// Write.
        /// </summary>
        public static CtxReadDelegate<RdSqlProjectProperty> Read = (ctx, reader) =>
        {
            var name = reader.ReadString();
            var value = ReadStringNullable(ctx, reader);
            return new RdSqlProjectProperty(name, value);
        };
        /// <summary>
        /// Reader for a string that may be null, used for Value.
        /// </summary>
        public static CtxReadDelegate<string> ReadStringNullable = JetBrains.Rd.Impl.Serializers.ReadString.NullableClass();
        
        
        
        /// <summary>
        /// Name must be non-null here; the value goes through the nullable writer so the other side
        /// can restore null.
        /// </summary>
        public static CtxWriteDelegate<RdSqlProjectProperty> Write = (ctx, writer, value) =>
        {
            writer.Write(value.Name);
            WriteStringNullable(ctx, writer, value.Value);
        };
        public static CtxWriteDelegate<string>  WriteStringNullable = JetBrains.Rd.Impl.Serializers.WriteString.NullableClass();
    }
}
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
    /// <summary>
    /// The variable part of a change batch: RdSqlCmdVariable records to create and names to delete.
    /// </summary>
    public sealed class RdSqlProjectVariablesChanges : IPrintable, IEquatable<RdSqlProjectVariablesChanges>
    {
        [NotNull]
        public List<RdSqlCmdVariable> VariablesToCreate { get;private set; }
        
        [NotNull]
        public List<string> VariablesToDelete { get;private set; }
        
        public RdSqlProjectVariablesChanges([NotNull] List<RdSqlCmdVariable> variablesToCreate, [NotNull] List<string> variablesToDelete)
        {
            // Both lists are required but may be empty; they are stored as given.
            if (variablesToCreate == null) throw new ArgumentNullException("variablesToCreate");
            if (variablesToDelete == null) throw new ArgumentNullException("variablesToDelete");
            
            VariablesToCreate = variablesToCreate;
            VariablesToDelete = variablesToDelete;
        }
        
        public void Deconstruct([NotNull] out List<RdSqlCmdVariable> variablesToCreate, [NotNull] out List<string> variablesToDelete)
        {
            variablesToCreate = VariablesToCreate;
            variablesToDelete = VariablesToDelete;
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSqlProjectVariablesChanges)obj);
        }
        
        
        public bool Equals(RdSqlProjectVariablesChanges other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            
            // Order matters in both lists; the same items in a different order are not equal.
            return VariablesToCreate.SequenceEqual(other.VariablesToCreate) && VariablesToDelete.SequenceEqual(other.VariablesToDelete);
        }
        
        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 0;
                // Folds the two list content hashes with the 31 multiplier, as the other types do.
                hash = hash * 31 + VariablesToCreate.ContentHashCode();
                hash = hash * 31 + VariablesToDelete.ContentHashCode();
                return hash;
            }
        }
        
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSqlProjectVariablesChanges (");
            using (printer.IndentCookie())
            {
                printer.Print("variablesToCreate = "); VariablesToCreate.PrintEx(printer); printer.Println();
                printer.Print("variablesToDelete = "); VariablesToDelete.PrintEx(printer); printer.Println();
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
        /// Reads variables to create before names to delete, mirroring Write.
        /// </summary>
        public static CtxReadDelegate<RdSqlProjectVariablesChanges> Read = (ctx, reader) =>
        {
            var VariablesToCreate = ReadRdSqlCmdVariableList(ctx, reader);
            var VariablesToDelete = ReadStringList(ctx, reader);
            return new RdSqlProjectVariablesChanges(VariablesToCreate, VariablesToDelete);
        };
        /// <summary>
        /// Element reader taken from RdSqlCmdVariable.Read, so each variable is decoded as that
        /// type defines it.
        /// </summary>
        public static CtxReadDelegate<List<RdSqlCmdVariable>> ReadRdSqlCmdVariableList = RdSqlCmdVariable.Read.List();
        public static CtxReadDelegate<List<string>> ReadStringList = JetBrains.Rd.Impl.Serializers.ReadString.List();
        
        
        
        /// <summary>
        /// Writes the create list first and then the delete list; Read depends on this order.
        /// </summary>
        public static CtxWriteDelegate<RdSqlProjectVariablesChanges> Write = (ctx, writer, value) =>
        {
            WriteRdSqlCmdVariableList(ctx, writer, value.VariablesToCreate);
            WriteStringList(ctx, writer, value.VariablesToDelete);
        };
        public static CtxWriteDelegate<List<RdSqlCmdVariable>>  WriteRdSqlCmdVariableList = RdSqlCmdVariable.Write.List();
        public static CtxWriteDelegate<List<string>>  WriteStringList = JetBrains.Rd.Impl.Serializers.WriteString.List();
    }
}
namespace JetBrains.Rider.Sqlproj.Worker.Backend.Generated
{
    /// <summary>
    /// A project type that holds only the file path from its base class and adds no fields of its
    /// own.
    /// </summary>
    public sealed class RdSqlProject_Unknown : RdSqlProject
    {
        /// <summary>
        /// Passes the path to the base constructor.
        /// </summary>
        public RdSqlProject_Unknown([NotNull] string projectFilePath) : base(projectFilePath)
        {
        }
        
        /// <summary>
        /// Prints only the project file path, held in the base class.
        /// </summary>
        public override void Print(PrettyPrinter printer)
        {
            printer.Println("RdSqlProject_Unknown (");
            using (printer.IndentCookie())
            {
                printer.Print("projectFilePath = "); ProjectFilePath.PrintEx(printer); printer.Println();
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
        /// Hides the base Read with new. It reads the Rd id first and then the path, in the same
        /// order Write sends them.
        /// </summary>
        public static new CtxReadDelegate<RdSqlProject_Unknown> Read = (ctx, reader) =>
        {
            var id = RdId.Read(reader);
            var projectFilePath = reader.ReadString();
            // WithId attaches the id that was read, so the rebuilt object carries the same
            // identity the sender wrote.
            var res = new RdSqlProject_Unknown(projectFilePath).WithId(id);
            return res;
        };
        
        /// <summary>
        /// Writes the object's Rd id before the path, matching the read order above.
        /// </summary>
        public static new CtxWriteDelegate<RdSqlProject_Unknown> Write = (ctx, writer, value) =>
        {
            value.RdId.Write(writer);
            writer.Write(value.ProjectFilePath);
        };
    }
}
