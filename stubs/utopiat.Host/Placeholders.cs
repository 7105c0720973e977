// Stand-in for the runtime's host library: nothing of it is called; these types only let
// MainClass's using lines compile.
namespace Utopiat.Diagnostics {
	internal class Placeholder { }
}
namespace Utopiat.IO {
	internal class Placeholder { }
}
