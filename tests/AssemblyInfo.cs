// Tests share process-wide state (settings files under CommonApplicationData, the registry, the stand-in
// receiver, static managers), so test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace System.Runtime.CompilerServices
{
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute { }
}

namespace Tests
{
    internal static class StandInReceiverFeed
    {
        // The stand-in receiver reads its key feed once, when any test first touches a receiver: name the
        // remotes' tests' feed file before any test runs, whichever class comes first.
        [System.Runtime.CompilerServices.ModuleInitializer]
        internal static void Set()
        {
            System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(Tests.Remotes.RemotesTests).TypeHandle);
        }
    }
}
