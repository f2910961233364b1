using Xunit;

// The programs share one state file and one display: the tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
