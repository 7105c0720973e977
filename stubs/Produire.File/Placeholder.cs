// Stand-in for the runtime's file library: nothing of it is called; this type only lets
// MainClass's using line compile.
namespace Produire.File {
	internal class Placeholder { }
}
