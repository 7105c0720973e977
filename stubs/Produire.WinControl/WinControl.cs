// Stand-in for the runtime's Windows Forms library: only the message notifier that MainClass
// names. It shows no messages.
namespace Produire.CoreLibrary {
	public class WinFormMessageNotifier { }
}
namespace Produire.WinControl {
	internal class Placeholder { }
}
