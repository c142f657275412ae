/*
 * Holds a solution configuration as a pair of non-null name and platform strings. It provides
 * value equality, a printable form, and a wire format that writes the name and then the platform.
 */
using JetBrains.Rd.Base;

namespace JetBrains.Rider.Model {
	public sealed class RdSolutionConfiguration : JetBrains.Rd.Base.IPrintable, System.IEquatable<RdSolutionConfiguration> {
    	[JetBrains.Annotations.NotNull]
    	public string Name { get; private set; }
    	
    	[JetBrains.Annotations.NotNull]
    	public string Platform { get; private set; }
    	
    	
    	public RdSolutionConfiguration([JetBrains.Annotations.NotNull] string name, [JetBrains.Annotations.NotNull] string platform) {
    		if (name == null) throw new System.ArgumentNullException("name");
    		if (platform == null) throw new System.ArgumentNullException("platform");
    		Name = name;
    		Platform = platform;
    	}
    	
    	/// <summary>
    	/// Lets callers unpack an instance with tuple syntax, such as var (name, platform) =
    	/// configuration.
    	/// </summary>
    	public void Deconstruct([JetBrains.Annotations.NotNull] out string name, [JetBrains.Annotations.NotNull] out string platform) {
    		name = Name;
    		platform = Platform;
    	}
    	
    	#region Equals/GetHashCode
    	public override bool Equals(object obj) {
    		if (obj == null) return false;
    		if (ReferenceEquals(this, obj)) return true;
    		if (obj.GetType() != this.GetType()) return false;
    		return Equals((RdSolutionConfiguration)obj);
    	}
    	
    	public bool Equals(RdSolutionConfiguration other) {
    		if (other == null) return false;
    		if (ReferenceEquals(this, other)) return true;
    		
    		// Both strings compare by content, ordinal and case-sensitive, so "Debug" and "debug"
    		// are different configurations.
    		return 
    			Name == other.Name &&
    			Platform == other.Platform;
    		
    	}
    	
    	public override int GetHashCode() {
    		unchecked {
    			var hash = 0;
    			// Since hash starts at 0, this step leaves just Name's hash. If Name hashed to 5
    			// and Platform to 7, the result is 5 * 31 + 7 = 162. The unchecked block lets
    			// larger products wrap around instead of throwing.
    			hash = hash * 31 + Name.GetHashCode();
    			hash = hash * 31 + Platform.GetHashCode();
    			return hash;
    		}
    	}
    	#endregion
    	
    	
    	#region Printable
    	public void Print(JetBrains.Rd.Util.PrettyPrinter printer) {
    		printer.Println("RdSolutionConfiguration (");
    		using (printer.IndentCookie()) {
    			printer.Print("name = "); Name.PrintEx(printer); printer.Println();
    			printer.Print("platform = "); Platform.PrintEx(printer); printer.Println();
    		}
    		printer.Print(")");
    	}
    	
    	public override string ToString() {
    		var printer = new JetBrains.Rd.Util.SingleLinePrettyPrinter();
    		Print(printer);
    		return printer.ToString();
    	}
    	#endregion
    	
    	
    	#region Serializer
    	public static JetBrains.Rd.CtxReadDelegate<RdSolutionConfiguration> Read = (ctx, reader) =>
    	{
    	  // Fields are read in the order Write emits them, and the constructor rejects a null from
    	  // either read with ArgumentNullException.
    	  var name = reader.ReadString();
    	  var platform = reader.ReadString();
    	  return new RdSolutionConfiguration(name, platform);
    	};
    	
    	public static JetBrains.Rd.CtxWriteDelegate<RdSolutionConfiguration> Write = (ctx, writer, value) =>
    	{
    	  writer.Write(value.Name);
    	  writer.Write(value.Platform);
    	};
    	#endregion
    	
    }
}
