using System;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Runtime.Loader;

// A launch of the game as a new process of its own: the game's scripts, the stand-in and the host are loaded afresh,
// so their static fields start as a Unity player's do (the game relies on it: PlayerInteractivityManager may be made
// once, IOManager keeps the data path). Run calls a static method of a test class inside that new load.
public static class NewProcess
{
    class LaunchLoadContext : AssemblyLoadContext
    {
        protected override Assembly Load(AssemblyName name)
        {
            string path = Path.Combine(AppContext.BaseDirectory, name.Name + ".dll");
            bool shared = name.Name.StartsWith("xunit") || name.Name.StartsWith("Microsoft.") || name.Name.StartsWith("System.");
            return shared || !File.Exists(path) ? null : LoadFromAssemblyPath(path);
        }
    }

    public static void Run(Type type, string body, params object[] args)
    {
        Type launched = new LaunchLoadContext().LoadFromAssemblyPath(type.Assembly.Location).GetType(type.FullName);
        try
        {
            launched.GetMethod(body, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, args);
        }
        catch (TargetInvocationException e)
        {
            ExceptionDispatchInfo.Capture(e.InnerException).Throw();
        }
    }
}
