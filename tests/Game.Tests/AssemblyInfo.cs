// Every test drives the one Game singleton and the one stand-in scene, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
