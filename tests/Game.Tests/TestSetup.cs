using Xunit;

// The engine stand-in and the game keep their state in statics (the scene, singletons, the session
// id), so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]
