/*
 * Declares an internal static Warmup method whose empty body does nothing.
 */
namespace Bootstrap
{
    internal class StartupHelper
    {
        internal static void Warmup()
        {
        }
    }
}
