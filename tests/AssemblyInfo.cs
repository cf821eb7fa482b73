// WinForms under Mono (libgdiplus) crashes when tests run in parallel.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
