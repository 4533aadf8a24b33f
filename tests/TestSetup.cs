using Xunit;

// The engine stand-in, the culture and WELDEVIA_DATA are process-wide: tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
