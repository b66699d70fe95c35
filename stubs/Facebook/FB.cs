// Stand-in for the Facebook SDK (Facebook.Unity), a sign-in and analytics service: it keeps what it was told and does nothing else.
namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public static class FB
    {
        public static bool IsInitialized { get; private set; }
        public static int activations { get; private set; }

        public static void Init(InitDelegate onInitComplete = null)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp() => activations++;
    }
}
