using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using Lorvator.Data;
using Lorvator.Shared;

namespace BridgeHost
{
    /// <summary>
    /// Does the host runtime's part for a native-extension bridge:
    /// BridgeHost.exe Bridge EntryPoint [arguments...] [-- EntryPoint [arguments...]]...
    /// creates the bridge, calls each entry point with its arguments (converted to the parameter types;
    /// "null" is null; a presentation is its questions' kinds, e.g. MultipleChoice4,TrueFalse; a call
    /// whose argument does not convert is reported and skipped), prints what each returns (a returned
    /// handle list is read and freed) and every event the bridge sends, then keeps the bridge alive
    /// until standard input ends.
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
                try
                {
                    arguments[i] = values[i] == "null" ? null : ToArgument(values[i], parameters[i].ParameterType);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("error " + name + " argument \"" + values[i] + "\" is no " + parameters[i].ParameterType.Name + ": " + ex.Message.Replace(Environment.NewLine, " "));
                    return true;
                }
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

        static object ToArgument(string value, Type type)
        {
            if (type == typeof(BasePresentation))
            {
                return new BasePresentation(value.Split(',').Select((kind, i) => new Question { QuestionID = i + 1, SlideNumber = i + 1,
                    Type = Enum.IsDefined(typeof(QuestionType), kind) ? (QuestionType)Enum.Parse(typeof(QuestionType), kind) : throw new FormatException("no question kind " + kind) }).ToList());
            }
            return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(value);
        }

        static unsafe string Show(object value)
        {
            if (value is Pointer pointer)
            {
                // A handle list (016's GetOnlineClasses, GetOnlineCourses): a GCHandle to an array, read and freed as the host does.
                GCHandle handle = GCHandle.FromIntPtr((IntPtr)Pointer.Unbox(pointer));
                IEnumerable items = (IEnumerable)handle.Target;
                handle.Free();
                return "[" + string.Join(", ", items.Cast<object>().Select(item => "{" + string.Join(", ", item.GetType().GetProperties().Select(p => p.Name + "=" + p.GetValue(item))) + "}")) + "]";
            }
            if (value is byte[] bytes) return Encoding.UTF8.GetString(bytes);
            if (value is IEnumerable list && !(value is string)) return "[" + string.Join(", ", list.Cast<object>().Select(Show)) + "]";
            return value == null ? "null" : value.ToString();
        }
    }
}
