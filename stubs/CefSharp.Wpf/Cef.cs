// Stands in for CefSharp's Cef: the global state of the browser engine (here: whether a browser control was made).
namespace CefSharp
{
    /// <summary>Global browser-engine state.</summary>
    public static class Cef
    {
        public static bool IsInitialized { get; internal set; }

        /// <summary>Ends the engine; the next browser control starts it again.</summary>
        public static void Shutdown()
        {
            IsInitialized = false;
        }
    }
}
