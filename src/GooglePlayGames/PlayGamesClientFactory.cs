/*
 * Picks the Play Games client to build: a DummyClient when running inside the Unity editor, and
 * otherwise a NativeClient wrapping an AndroidClient.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.OurUtils;

namespace GooglePlayGames
{
    internal class PlayGamesClientFactory
    {

        /// Obtains platform-specific implementation of the IPlayGamesClient interface that
        /// uses the supplied configuration.
        internal static IPlayGamesClient GetPlatformPlayGamesClient(PlayGamesClientConfiguration config)
        {

            IPlayGamesClient client;

            // Only the non-editor branch receives config, so the editor client runs without the
            // supplied configuration.
            if (UnityEngine.Application.isEditor)
            {
                Logger.d("Creating IPlayGamesClient in editor, using DummyClient.");
                client = new GooglePlayGames.BasicApi.DummyClient();
            }
            else
            {
                Logger.d("Creating Android IPlayGamesClient Client");
                client = new GooglePlayGames.Native.NativeClient(config,
                        new GooglePlayGames.Android.AndroidClient());
            }

            return client;
        }
    }
}
