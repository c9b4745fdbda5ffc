using Xunit;

// The app's container, database and server address are process-wide: test classes run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
