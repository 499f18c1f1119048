// Stand-in for the maker's app SDK (HiStudioGames.App): the app id, the store channel, and the category under which
// the app's parameters are kept in DataStorage.
namespace HiStudioGames.App
{
    public enum DistChannels
    {
        GooglePlay,
        Apple,
    }

    public static class AppService
    {
        public const string CATEG_APPPARAMS = "appparams";
        public static string AppId = "brivarix";
        public static DistChannels DistChannels = DistChannels.GooglePlay;
    }
}
