/*
 * Process-wide flags read by the worker code: Shutdown ends every ThreadData loop.
 */
namespace CyriVel
{

    public static class AppState
    {
        public static bool Shutdown = false;
        public static bool FactoryMode = false;
    }

}
