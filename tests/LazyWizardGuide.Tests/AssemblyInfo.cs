// GameContext is one shared instance, so no two tests may run at the same time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
