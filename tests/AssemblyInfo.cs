using Xunit;

// Windows Forms under Mono and libgdiplus are not for several threads at once.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
