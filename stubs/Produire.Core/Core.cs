// Stand-in for the script runtime's core library: only the members that MainClass calls.
// The engine runs no script: it opens the first source's screen as an empty window.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Produire.Parser;
using Produire.TypeModel;

namespace Produire {
	public class ScriptEngine {
		static string notifierName;
		public string[] ApplicationArguments { get; set; }
		public static void SetMessageNotifierName(string name) { notifierName = name; }
		public ScriptEngine() {
			Activator.CreateInstance(Type.GetType(notifierName, true));
		}
		// Nothing to do in a stand-in: no script runs on another thread.
		public void SetInvokeControl() { }
		public void Run(SourceUnit unit, PluginManager pm) {
			Application.Run(new Form { Text = Path.GetFileNameWithoutExtension(unit.Files[0]) });
		}
	}
}
namespace Produire.Parser {
	public class SourceUnit {
		internal string[] Files, Texts;
		public static SourceUnit Load(Assembly a, string name, string[] files) {
			var u = new SourceUnit { Files = files, Texts = new string[files.Length] };
			for(int i = 0; i < files.Length; i++) {
				var s = a.GetManifestResourceStream(name + "." + files[i]);
				if(s == null) throw new FileNotFoundException("Source not found: " + files[i], files[i]);
				using(var r = new StreamReader(s)) u.Texts[i] = r.ReadToEnd();
			}
			return u;
		}
	}
}
namespace Produire.TypeModel {
	public class PluginManager {
		Dictionary<string, Assembly> standard = new Dictionary<string, Assembly>();
		// Keys match by assembly name and version, whatever their public key token.
		public static Dictionary<string, Assembly> GetResourceAssemblies(Dictionary<string, Assembly> l) {
			var d = new Dictionary<string, Assembly>(new NameVersion());
			foreach(var p in l) if(p.Value != null) d[p.Key] = p.Value;
			return d;
		}
		// Nothing to do in a stand-in: there is no base library beyond the given ones.
		public static void LoadBaseLibrary() { }
		public void LoadAsStandard(Assembly a, string fileName) { standard[fileName] = a; }
	}
	class NameVersion : IEqualityComparer<string> {
		static string Key(string s) { var n = new AssemblyName(s); return n.Name + "/" + n.Version; }
		public bool Equals(string a, string b) { return Key(a) == Key(b); }
		public int GetHashCode(string s) { return Key(s).GetHashCode(); }
	}
}
namespace Produire.Runner {
	public static class RuntimeHelper {
		// Nothing to do in a stand-in: there is no runtime state to set up.
		public static void InitApp() { }
	}
}
