using Xunit;

// The jobs share process-wide state (the pipeline is static, the ADS router is one per process) and
// Mono's drawing and resource code, so the test classes run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
