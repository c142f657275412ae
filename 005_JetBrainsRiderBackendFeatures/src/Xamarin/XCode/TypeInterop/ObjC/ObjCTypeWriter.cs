/*
 * Writes an Objective-C header and a matching implementation file for one user type into a
 * directory. The header declares the class, its base, its outlets as properties and its actions as
 * methods; the implementation only imports the header. Both paths are handed back through out
 * parameters.
 */
using System.IO;
using System.Linq;
using JetBrains.Annotations;
using JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeSystem;
using JetBrains.Util;

namespace JetBrains.Rider.Backend.Features.Xamarin.XCode.TypeInterop.ObjC
{
  /// <summary>
  /// Writes the Objective-C stub of a user type for Xcode's interface designer: a header that
  /// declares the type with its outlets and actions (in the form <see cref="ObjCTypeParser"/> reads
  /// back) and an empty implementation beside it.
  /// </summary>
  public class ObjCTypeWriter
  {
    [NotNull] private readonly NSObjectUserType myType;

    public ObjCTypeWriter([NotNull] NSObjectUserType type)
    {
      myType = type;
    }

    /// <summary>
    /// Both files are named after the type's Objective-C name, so a type named Foo yields Foo.h and
    /// Foo.m. Any existing files at those paths are overwritten.
    /// </summary>
    public void GenerateSources([NotNull] VirtualFileSystemPath directory, out VirtualFileSystemPath headerFile, out VirtualFileSystemPath sourceFile)
    {
      var name = myType.Type.NSType.Name;
      headerFile = directory / (name + ".h");
      sourceFile = directory / (name + ".m");
      using (var header = new StreamWriter(headerFile.FullPath))
      {
        header.WriteLine("#import <Foundation/Foundation.h>");
        header.WriteLine();
        header.WriteLine($"@interface {name} : {myType.BaseType.NSType.Name}");
        // A collection outlet is declared as an NSArray, with the element type named inside
        // IBOutletCollection.
        foreach (var outlet in myType.Outlets)
          header.WriteLine(outlet.IsCollection
            ? $"@property (nonatomic, retain) IBOutletCollection({outlet.Type.NSType.Name}) NSArray *{outlet.ObjCName};"
            : $"@property (nonatomic, retain) IBOutlet {outlet.Type.NSType.Name} *{outlet.ObjCName};");
        // The first parameter gets no label; each later one gets its label, or its name when the
        // label is null. For example, tapped with parameters (UIButton sender) and (NSEvent e,
        // label "with") yields "- (IBAction)tapped:(UIButton *)sender with:(NSEvent *)e;". With no
        // parameters, it yields "- (IBAction)tapped;".
        foreach (var action in myType.Actions)
          header.WriteLine($"- (IBAction){action.ObjCName}" +
                           string.Concat(action.Parameters.Select((p, i) => $"{(i == 0 ? "" : " " + (p.Label ?? p.Name))}:({p.Type.NSType.Name} *){p.Name}")) + ";");
        header.WriteLine("@end");
      }
      using (var source = new StreamWriter(sourceFile.FullPath))
      {
        // The header is imported by bare file name, which works because both files are written
        // into the same directory.
        source.WriteLine($"#import \"{headerFile.Name}\"");
        source.WriteLine();
        source.WriteLine($"@implementation {name}");
        source.WriteLine("@end");
      }
    }
  }
}
