// Stand-in for the SilverScreen engine (SilverSharp): starting, stopping, state flags and error events.
namespace SilverSharp
{
    public delegate void ShowErrorEventHandler(string message, string title);

    public static class EngineApp
    {
        public static bool AllowDemoMode;
        public static string ErrorMessage = "";

        internal static bool Started;

        // the stand-in holds no licence: only demo mode starts it
        public static bool StartUp(string environmentFile)
        {
            Started = AllowDemoMode;
            ErrorMessage = Started ? "" : "No SilverScreen licence was found.";
            return Started;
        }

        public static void Exit()
        {
            Started = false;
        }
    }

    public static class State
    {
        public static bool CV_REDRAW_LOCAL;
        public static bool CV_REFRESH;
    }

    public static class Events
    {
        public static event ShowErrorEventHandler ShowError;
    }
}
