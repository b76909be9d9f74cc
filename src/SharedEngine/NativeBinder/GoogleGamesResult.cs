/*
 * Result codes with implicit values: Success 0, NotConnected 1, InvalidID 2.
 */
namespace SharedEngine.NativeBinder {
    public enum GoogleGamesResult {
        Success,
        NotConnected,
        InvalidID
    }
}
