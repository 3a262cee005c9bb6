// A plain stand-in for the host application that loads this plug-in: it shows its menu, runs
// script lines such as "SendReceiveString ping 500" and has two loopback devices, COM1 and COM2.
using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using OptoFactoryWorks.Core;
using OptoFactoryWorks.GUILib;
using OptoFactoryWorks.Tool;

namespace OptoFactoryWorks.Core
{
    public abstract class PluginBase
    {
        public abstract string Name { get; }
        public abstract Form[] EmbededUIs { get; }
        public abstract Control[] EmbededControls { get; }
        public abstract void RegisterEvent();
        public abstract void AddInMenu(ToolStripMenuItem menu);
    }
}

namespace OptoFactoryWorks.Interface
{
    public class DeviceInterface
    {
        public static readonly DeviceInterface[] All = { new DeviceInterface("COM1"), new DeviceInterface("COM2") };

        string _name;
        bool _open;
        string _received = "";
        string _detect = "";

        public DeviceInterface(string name)
        {
            _name = name;
        }

        public void OpenConnect()
        {
            _open = true;
        }

        public void CloseConnect()
        {
            _open = false;
        }

        public void SendCmd(string cmd)
        {
            if (_open)
            {
                _received += cmd;
            }
        }

        public void ClearBuffer()
        {
            _received = "";
        }

        public void SetDetectString(string detect)
        {
            _detect = detect;
        }

        public string ReadString()
        {
            //Up to and including the first detect string, else all that was received
            int end = _detect == "" ? -1 : _received.IndexOf(_detect);
            int length = end < 0 ? _received.Length : end + _detect.Length;
            string message = _received.Substring(0, length);
            _received = _received.Substring(length);
            return message;
        }

        public string SendReceiveString(string cmd, int ms)
        {
            ClearBuffer();
            SendCmd(cmd);
            DateTime until = DateTime.Now.AddMilliseconds(ms);
            while ((_detect == "" ? _received == "" : !_received.Contains(_detect)) && DateTime.Now < until)
            {
                Thread.Sleep(10);
            }
            return ReadString();
        }

        public override string ToString()
        {
            return _name;
        }
    }
}

namespace OptoFactoryWorks.GUILib
{
    public class MainForm : Form
    {
        public readonly ToolStripMenuItem PluginMenu = new ToolStripMenuItem("Plugin");

        public MainForm()
        {
            MenuStrip strip = new MenuStrip();
            strip.Items.Add(PluginMenu);
            Controls.Add(strip);
        }
    }
}

namespace OptoFactoryWorks.Tool
{
    public static class ScriptRunner
    {
        public static void Run(PluginBase plugin, Form window)
        {
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                try
                {
                    string name = line.Split(' ')[0];
                    MethodInfo method = plugin.GetType().GetMethod(name) ?? throw new MissingMethodException("unknown method " + name);
                    ParameterInfo[] parameters = method.GetParameters();
                    string[] words = line.Split(new[] { ' ' }, parameters.Length + 1);
                    if (words.Length <= parameters.Length)
                    {
                        throw new ArgumentException(name + " takes " + parameters.Length + " arguments");
                    }
                    object[] args = new object[parameters.Length];
                    for (int i = 0; i < args.Length; i++)
                    {
                        args[i] = Convert.ChangeType(words[i + 1], parameters[i].ParameterType);
                    }
                    object result = window.Invoke(new Func<object>(() => method.Invoke(plugin, args)));
                    if (method.ReturnType != typeof(void))
                    {
                        Console.WriteLine(result ?? "null");
                    }
                }
                catch (Exception e)
                {
                    Console.WriteLine(e.GetBaseException().Message);
                }
            }
        }
    }
}

namespace OptoFactoryWorks
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            MainForm window = new MainForm();
            Type type = Assembly.LoadFrom(args[0]).GetTypes().First(t => t.IsSubclassOf(typeof(PluginBase)));
            PluginBase plugin = (PluginBase)Activator.CreateInstance(type);
            plugin.RegisterEvent();
            plugin.AddInMenu(window.PluginMenu);
            window.Shown += delegate
            {
                new Thread(() => ScriptRunner.Run(plugin, window)) { IsBackground = true }.Start();
            };
            Application.Run(window);
        }
    }
}
