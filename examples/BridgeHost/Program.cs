using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace BridgeHost
{
    /// <summary>
    /// Does the host runtime's part for a native-extension bridge:
    /// BridgeHost.exe Bridge EntryPoint [arguments...] [-- EntryPoint [arguments...]]...
    /// creates the bridge, calls each entry point with its arguments (converted to the parameter types;
    /// "null" is null), prints what each returns and every event the bridge sends, then keeps the
    /// bridge alive until standard input ends.
    /// </summary>
    static class Program
    {
        static readonly Type[] Bridges =
        {
            typeof(DallaZo.DynamicSlideTextGenerator),
            typeof(DallaZo.PDFImporterANE),
            typeof(DallaZo.DraroRix),
            typeof(DallaZo.ZendeVia),
            typeof(DallaZo.MultiInputANE),
            typeof(DallaZo.HandwritingRecognitionANE),
            typeof(QuavoRia.FREQuavoRiaClientWrapper),
        };

        [STAThread]
        static int Main(string[] args)
        {
            Type bridgeType = args.Length < 2 ? null : Bridges.FirstOrDefault(t => t.Name == args[0]);
            if (bridgeType == null)
            {
                Console.WriteLine("usage: BridgeHost <bridge> <entry point> [arguments] [-- <entry point> [arguments]]...");
                Console.WriteLine("bridges: " + string.Join(", ", Bridges.Select(t => t.Name)));
                return 2;
            }

            object bridge = Activator.CreateInstance(bridgeType);
            PropertyInfo seam = bridgeType.GetProperty("EventToFlash");
            if (seam != null)
            {
                seam.SetValue(bridge, new Action<string, string>((name, data) => Console.WriteLine("event " + name + " " + data)));
            }

            int start = 1;
            while (start < args.Length)
            {
                int end = Array.IndexOf(args, "--", start);
                if (end < 0) end = args.Length;
                if (!Call(bridge, args[start], args.Skip(start + 1).Take(end - start - 1).ToArray()))
                {
                    return 1;
                }
                start = end + 1;
            }

            // Events may still come from the bridge's threads and windows: pump messages until stdin ends.
            Control loop = new Control();
            loop.CreateControl();
            new Thread(() => { Console.In.ReadToEnd(); loop.BeginInvoke(new Action(Application.ExitThread)); }) { IsBackground = true }.Start();
            Application.Run();
            (bridge as IDisposable)?.Dispose();
            return 0;
        }

        static bool Call(object bridge, string name, string[] values)
        {
            MethodInfo method = bridge.GetType().GetMethods().FirstOrDefault(m => m.Name == name && m.GetParameters().Length == values.Length);
            if (method == null)
            {
                Console.WriteLine("error no entry point " + name + " taking " + values.Length + " arguments");
                return false;
            }
            ParameterInfo[] parameters = method.GetParameters();
            object[] arguments = new object[values.Length];
            for (int i = 0; i < values.Length; i++)
            {
                arguments[i] = values[i] == "null" ? null : TypeDescriptor.GetConverter(parameters[i].ParameterType).ConvertFromInvariantString(values[i]);
            }
            try
            {
                object result = method.Invoke(bridge, arguments);
                if (method.ReturnType != typeof(void))
                {
                    Console.WriteLine("returned " + Show(result));
                }
                return true;
            }
            catch (TargetInvocationException ex)
            {
                Console.WriteLine("error " + ex.InnerException.GetType().Name + ": " + ex.InnerException.Message);
                return false;
            }
        }

        static string Show(object value)
        {
            if (value is byte[] bytes) return Encoding.UTF8.GetString(bytes);
            if (value is IEnumerable list && !(value is string)) return "[" + string.Join(", ", list.Cast<object>().Select(Show)) + "]";
            return value == null ? "null" : value.ToString();
        }
    }
}
