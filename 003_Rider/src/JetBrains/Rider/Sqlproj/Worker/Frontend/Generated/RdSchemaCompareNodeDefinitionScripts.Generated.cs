/*
 * Holds a source script and a target script in one value that can be compared, hashed, printed and
 * sent over an Rd protocol. The constructor refuses null for either string, and that guarantee is
 * what lets Equals, GetHashCode and Write use both without checks. Read and Write carry the source
 * first and the target second, and must change together. Both values are plain strings, so a swap
 * on one side only would go unnoticed.
 */
using System;
using JetBrains.Rd;
using JetBrains.Rd.Base;
using JetBrains.Rd.Util;

namespace JetBrains.Rider.Sqlproj.Worker.Frontend.Generated
{
    public sealed class RdSchemaCompareNodeDefinitionScripts : IPrintable, IEquatable<RdSchemaCompareNodeDefinitionScripts>
    {
        public string SourceScript { get; private set;}
        public string TargetScript { get; private set;}
        
        public RdSchemaCompareNodeDefinitionScripts( //constructor
            System.String sourceScript,System.String targetScript) //params
        { //ctor body
            // Read also builds through this constructor, so a null coming from either read would
            // stop here with ArgumentNullException.
            if (sourceScript == null) throw new System.ArgumentNullException("sourceScript");
            if (targetScript == null) throw new System.ArgumentNullException("targetScript");
            
            SourceScript = sourceScript;
            TargetScript = targetScript;
        }
        /// <summary>
        /// Supports var (source, target) = scripts, returning the stored strings in constructor
        /// order.
        /// </summary>
        public void Deconstruct(out string sourceScript, out string targetScript)
        {
        	sourceScript = SourceScript; //output param
        	targetScript = TargetScript; //output param
        }
        
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            if (obj.GetType() != GetType()) return false;
            return Equals((RdSchemaCompareNodeDefinitionScripts)obj);
        }
        
        public bool Equals(RdSchemaCompareNodeDefinitionScripts other)
        {
            if (other == null) return false;
            if (ReferenceEquals(this, other)) return true;
            
            // The comparison is ordinal, so scripts that differ only in whitespace or letter case
            // are not equal.
            return 
                SourceScript == other.SourceScript &&
                TargetScript == other.TargetScript;
        }
        public override int GetHashCode()
        {
            unchecked
            {
                var __r = 0;
                // No null guard is needed here, because the constructor already rejected nulls.
                // String hash codes are not guaranteed to stay the same across processes, so this
                // value must not be stored or sent.
                __r = __r * 31 + SourceScript.GetHashCode();
                __r = __r * 31 + TargetScript.GetHashCode();
                return __r;
            }
        }
        public void Print(PrettyPrinter printer)
        {
            printer.Println("RdSchemaCompareNodeDefinitionScripts (");
            using (printer.IndentCookie())
            {
                printer.Print("sourceScript = "); SourceScript.PrintEx(printer); printer.Println();
                printer.Print("targetScript = "); TargetScript.PrintEx(printer); printer.Println();
            }
            printer.Print(")");
        }
        public override string ToString()
        {
            var printer = new SingleLinePrettyPrinter();
            Print(printer);
            return printer.ToString();
        }
        
        public static CtxReadDelegate<RdSchemaCompareNodeDefinitionScripts> Read = (ctx, reader) =>
        {
             var sourceScript = reader.ReadString(); //String: sourceScript
             var targetScript = reader.ReadString(); //String: targetScript
            var res = new RdSchemaCompareNodeDefinitionScripts(
            sourceScript, targetScript);
            return res;
         };
        
        public static CtxWriteDelegate<RdSchemaCompareNodeDefinitionScripts> Write = (ctx, writer, value) =>
        {
             var sourceScript = value.SourceScript;
             var targetScript = value.TargetScript;
            writer.Write(sourceScript); //String: sourceScript
            writer.Write(targetScript); //String: targetScript
        };
    }
}
