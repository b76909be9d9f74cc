/*
 * Singleton with a private constructor and no members of its own.
 */
using Shared.Helper;

namespace SharedEngine.NativeBinder
{
    public class Naver : SingleTon<Naver>
    {
        private Naver() {}

    }
}
