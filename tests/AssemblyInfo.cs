using Xunit;

// The stand-in engine is global state: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
