/*
 * Starts a script program: a static constructor loads six library assemblies from resource bytes
 * into a shared name-to-assembly dictionary and hooks handlers for assembly resolution and
 * unhandled exceptions. Because the class has a static constructor, all of this happens before
 * Main's body runs. Main sets up Windows Forms and calls RunCode, which registers those assemblies
 * with a plugin manager and runs two named script sources taken from the entry assembly.
 */
using Produire;
using Produire.CoreLibrary;
using Produire.File;
using Produire.Parser;
using Produire.PGraphics;
using Produire.Runner;
using Produire.TypeModel;
using Produire.WinControl;
using System;
using System.Collections.Generic;
using System.IO;
using System.Resources;
using System.Runtime.Serialization.Formatters.Binary;
using System.Reflection;
using Utopiat.Diagnostics;
using Utopiat.Drawing;
using Utopiat.IO;
using System.Windows.Forms;

partial class MainClass
{
	private static ScriptEngine se;
    /// <summary>
    /// Keyed by full assembly name; a null value marks a name that was already tried and could not
    /// be loaded.
    /// </summary>
    public static Dictionary<string, Assembly> assemblies = new Dictionary<string, Assembly>();
    private static ResourceManager rm = new ResourceManager("WAKU枠ちゃん.PApplication", typeof(MainClass).Assembly);
    static MainClass() {
        AppDomain.CurrentDomain.UnhandledException += HandleException;
        // Each byte array is looked up by its full assembly name and stored under the name the
        // loaded assembly reports.
        var asm = Assembly.Load((byte[])rm.GetObject("utopiat.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		assemblies[ asm.FullName ] = asm;
		asm = Assembly.Load((byte[])rm.GetObject("Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		assemblies[ asm.FullName ] = asm;
		asm = Assembly.Load((byte[])rm.GetObject("utopiat.Control, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		assemblies[ asm.FullName ] = asm;
		asm = Assembly.Load((byte[])rm.GetObject("Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		assemblies[ asm.FullName ] = asm;
		asm = Assembly.Load((byte[])rm.GetObject("Produire.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		assemblies[ asm.FullName ] = asm;
		asm = Assembly.Load((byte[])rm.GetObject("Produire.PGraphics, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"));
		assemblies[ asm.FullName ] = asm;
        // Hooked only after the six loads, so those loads do not go through Resolve.
        AppDomain.CurrentDomain.AssemblyResolve += Resolve;
    }
    private static Assembly Resolve(Object sender, ResolveEventArgs args) {
        string name = args.Name;
        if(!assemblies.ContainsKey(name)) {
            // The null placeholder goes in before the load, so a nested request for the same name
            // returns null instead of recursing, and a failed load leaves null cached so it is not
            // retried.
            assemblies[name] = null;
			try {
                Assembly asm = Assembly.Load((byte[])rm.GetObject(name));
                assemblies[ asm.FullName ]=asm;
            } catch{}
        }
        // The loaded assembly is stored under its own FullName, so this returns it only when that
        // matches the requested name.
        return assemblies[name];
    }
    // Reports a failure to the user; the runtime then ends the process.
    private static void HandleException(object sender, UnhandledExceptionEventArgs e) {
        MessageBox.Show(e.ExceptionObject.ToString(), "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
    }
    internal void RunCode( string[] args) {
        // The dictionary is replaced by whatever the plugin manager returns; the later lookups by
        // full name throw KeyNotFoundException if an entry is absent.
        assemblies = PluginManager.GetResourceAssemblies(assemblies);
        // From here on, requests no longer go through Resolve.
        AppDomain.CurrentDomain.AssemblyResolve -= Resolve;
        PluginManager.LoadBaseLibrary();
		PluginManager pluginManager = new PluginManager();
		pluginManager.LoadAsStandard(assemblies["utopiat.Host, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "utopiat.Host.dll");
		pluginManager.LoadAsStandard(assemblies["Produire.Core, Version=0.1.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.Core.dll");
		pluginManager.LoadAsStandard(assemblies["utopiat.Control, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "utopiat.Control.dll");
		pluginManager.LoadAsStandard(assemblies["Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.WinControl.dll");
		pluginManager.LoadAsStandard(assemblies["Produire.File, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.File.dll");
		pluginManager.LoadAsStandard(assemblies["Produire.PGraphics, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11"], "Produire.PGraphics.dll");
        
        // Set on the type before the engine instance is created.
        ScriptEngine.SetMessageNotifierName("Produire.CoreLibrary.WinFormMessageNotifier, Produire.WinControl, Version=1.0.0.0, Culture=neutral, PublicKeyToken=cdfd51753ea89a11");
        se = new ScriptEngine();
        se.ApplicationArguments = args;
        se.SetInvokeControl();
        var sourceUnit = SourceUnit.Load(Assembly.GetEntryAssembly(), "WAKU枠ちゃん", new string[] {"メイン画面.rdrx","バージョン.rdrx"});
        se.Run(sourceUnit, pluginManager);
    }
    /// <summary>
    /// Windows Forms needs a single-threaded apartment on the UI thread.
    /// </summary>
    [STAThread]
	public static void Main(string[] a) {
		// Both calls must come before any window is created.
		Application.EnableVisualStyles();
		Application.SetCompatibleTextRenderingDefault(false);
		RuntimeHelper.InitApp();
        new MainClass().RunCode(a);
	}
}
