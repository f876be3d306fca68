// WinForms controls are created on one thread at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]
