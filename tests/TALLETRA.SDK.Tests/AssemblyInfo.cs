using Xunit;

// The library keeps one open database per process (Sql.ConnectionManager), so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
