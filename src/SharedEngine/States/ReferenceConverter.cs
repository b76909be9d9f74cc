using SharedEngine.States;

/// <summary>
/// Converters used with List.ConvertAll. A method converter avoids the cast inside a lambda,
/// which failed with a type load exception on some players.
/// </summary>
public static class ReferenceConverter
{
    public static State ConvertState<T>(T state) where T : State
    {
        return state;
    }
}
