// Stand-in for the runtime's control library: nothing of it is called; this type only lets
// MainClass's using line compile.
namespace Utopiat.Drawing {
	internal class Placeholder { }
}
