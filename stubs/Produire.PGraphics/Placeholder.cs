// Stand-in for the runtime's graphics library: nothing of it is called; this type only lets
// MainClass's using line compile.
namespace Produire.PGraphics {
	internal class Placeholder { }
}
