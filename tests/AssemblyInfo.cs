// Tests share process-wide state (settings files under CommonApplicationData, the registry, the stand-in
// receiver, static managers), so test classes run one after another.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
