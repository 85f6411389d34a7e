using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using DataRWDalDrive.DataBase;
using DataRWDalDrive.Model;
using DriverLib.Engine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Example
{
    /// <summary>
    /// The host's part: writes the software information row (software number and ModelType), joins
    /// the machine through MethodAction, runs Initialize and Connect, then each job named on the
    /// command line (Job or Job=params.json) and prints what it returns as JSON.
    /// A parameter file is {"type":"TypeName","value":{...}} for a job whose overloads differ by
    /// parameter type, or an object whose keys are the job's parameter names (with "overload":
    /// ["Int32", ...] naming the parameter types where overloads differ in them; out values are
    /// printed beside the return value). A job named without a file that takes one parameter object
    /// gets one with default values. A job named with a leading '&' runs in the background; its result
    /// is printed when it ends, and the program waits for it before it exits.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: Example <software number> <ModelType> [Job[=params.json] ...]");
                return 2;
            }
            SoftwareInformationDB.Save(new SoftwareInformation { software_device_number = args[0], ModelType = args[1] });

            MachineBase machine = MethodAction.Instance;
            if (machine == null)
            {
                Console.Error.WriteLine($"no machine class for software number {args[0]}");
                return 1;
            }
            Print("Initialize", machine.Initialize());
            Print("Connect", machine.Connect());
            var background = new List<Task>();
            foreach (string arg in args.Skip(2))
            {
                // A leading '&' starts the job without waiting for it, as the host calls Interrupt or
                // StopEngine from another thread while a job runs.
                string job = arg.TrimStart('&');
                int eq = job.IndexOf('=');
                string name = eq < 0 ? job : job.Substring(0, eq);
                Func<object> run = () => Run(machine, name, eq < 0 ? null : JObject.Parse(File.ReadAllText(FindFile(job.Substring(eq + 1)))));
                if (job == arg)
                {
                    Print(name, Try(() => Outcome(run())));
                    continue;
                }
                Task<object> started = Task.Run(() => Try(run));
                // Goes on once the job's interrupt watcher runs (IsRunning), or the job has ended or handed back its Task.
                SpinWait.SpinUntil(() => machine.IsRunning || started.IsCompleted);
                background.Add(started.ContinueWith(t => Print(name, Try(() => Outcome(t.Result)))));
            }
            Task.WaitAll(background.ToArray());
            return 0;
        }

        private static object Try(Func<object> job)
        {
            try
            {
                return job();
            }
            catch (Exception ex)
            {
                return (ex as TargetInvocationException)?.InnerException?.ToString() ?? ex.Message;
            }
        }

        /// <summary>A job that returns a Task is waited for: its result, or its status where it has none.</summary>
        private static object Outcome(object returned)
        {
            if (!(returned is Task task))
                return returned;
            task.GetAwaiter().GetResult();
            PropertyInfo result = task.GetType().GetProperty("Result");
            return result != null && result.PropertyType.IsVisible ? result.GetValue(task) : task.Status;
        }

        /// <summary>Calls the public method of that name whose parameters the file fills.</summary>
        private static object Run(MachineBase machine, string name, JObject parameters)
        {
            var methods = machine.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static).Where(m => m.Name == name).ToList();
            if (methods.Count == 0)
                throw new MissingMethodException(machine.GetType().Name, name);
            if (parameters != null && parameters["type"] != null && parameters["value"] != null)
            {
                string typeName = (string)parameters["type"];
                // The type may be a model's own parameter class derived from the job's parameter type.
                Type type = machine.GetType().Assembly.GetTypes().FirstOrDefault(t => t.Name == typeName);
                MethodInfo method = methods.First(m => m.GetParameters().Length == 1 && (m.GetParameters()[0].ParameterType.Name == typeName || type != null && m.GetParameters()[0].ParameterType.IsAssignableFrom(type)));
                return method.Invoke(method.IsStatic ? null : machine, new[] { parameters["value"].ToObject(type ?? method.GetParameters()[0].ParameterType) });
            }
            // "overload": ["Int32", "Boolean[]", ...] names the parameter types where overloads differ in them.
            if (parameters?["overload"] is JArray overload)
                methods = methods.Where(m => m.GetParameters().Select(p => TypeName(p)).SequenceEqual(overload.Select(t => (string)t))).ToList();
            foreach (MethodInfo method in methods.OrderByDescending(m => m.GetParameters().Length))
            {
                ParameterInfo[] ps = method.GetParameters();
                if (!ps.All(p => p.IsOut || p.HasDefaultValue || (parameters != null && parameters[p.Name] != null)))
                    continue;
                object[] values = ps.Select(p => p.IsOut ? null : parameters != null && parameters[p.Name] != null ? parameters[p.Name].ToObject(p.ParameterType) : p.DefaultValue).ToArray();
                object returned = method.Invoke(method.IsStatic ? null : machine, values);
                if (!ps.Any(p => p.IsOut))
                    return returned;
                // Values handed back through out parameters are printed beside the return value.
                var all = new JObject { ["return"] = returned == null ? JValue.CreateNull() : JToken.FromObject(returned) };
                for (int i = 0; i < ps.Length; i++)
                    if (ps[i].IsOut)
                        all[ps[i].Name] = values[i] == null ? JValue.CreateNull() : JToken.FromObject(values[i]);
                return all;
            }
            // Without a file, a job taking one parameter object gets that object with its default values.
            MethodInfo single = parameters == null ? methods.FirstOrDefault(m => m.GetParameters().Length == 1 && m.GetParameters()[0].ParameterType.GetConstructor(Type.EmptyTypes) != null) : null;
            if (single != null)
                return single.Invoke(single.IsStatic ? null : machine, new[] { Activator.CreateInstance(single.GetParameters()[0].ParameterType) });
            throw new ArgumentException($"{name}: no overload takes the given parameters");
        }

        private static string TypeName(ParameterInfo p) => (p.ParameterType.IsByRef ? p.ParameterType.GetElementType() : p.ParameterType).Name;

        private static string FindFile(string file)
        {
            foreach (string dir in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory, Path.Combine(Directory.GetCurrentDirectory(), "example") })
                if (File.Exists(Path.Combine(dir, file)))
                    return Path.Combine(dir, file);
            return file;
        }

        private static void Print(string job, object result)
        {
            Console.WriteLine($"{job}: {JsonConvert.SerializeObject(result, new Newtonsoft.Json.Converters.StringEnumConverter())}");
        }
    }
}
