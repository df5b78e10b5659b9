using Xunit;

// The branch connection string is one static setting of the process, so the programs that the
// test classes start must not run side by side.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
