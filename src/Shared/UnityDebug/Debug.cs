/*
 * Declares callback types: one logs any object, one takes no arguments.
 */
namespace Shared.UnityDebug
{
    public delegate void LogDelegate(object log);
    public delegate void BreakDelegate();
}
