using Xunit;

// The programs share one registry, one clipboard and one display: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
