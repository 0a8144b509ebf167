// Stand-in for the StartApp ad SDK, not the SDK: no ad network here, so each call prints one line.
namespace StartApp
{
    public static class StartAppWrapper
    {
        public static void showAd()
        {
            System.Console.WriteLine("StartApp: ad shown");
        }

        public static void loadAd()
        {
            System.Console.WriteLine("StartApp: next ad loaded");
        }
    }
}
