/*
 * Declares one logging call per message level, plus Break.
 */
namespace Shared.UnityDebug
{
    public interface ILogger
    {
        void Error(string message);
        void Warning(string message);
        void Info(string message);
        void Always(string message);
        void Desc(string message);
        void Break();
    }
}
