// The GUI tests share one application (main form, window manager, settings): run them one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
