/*
 * Chooses a voice skin for HERE voice guidance, preferring the human skin over the synthetic one,
 * and downloads whichever is missing. A nested manager wraps the voice catalog lookups and turns
 * each download callback into a Task<bool>. The public entry point applies an installed skin right
 * away and runs any downloads in a background task. The static flag is set only once the human
 * skin has been applied, so later calls keep trying until then.
 */
using System;
using System.Threading.Tasks;
using Com.Here.Android.Mpa.Guidance;

namespace ObviVik.Here.Droid.Helpers
{
    internal static class VoiceSkinsHelper
    {
        /// <summary>
        /// True only after a human skin was applied with no error; a synthetic skin alone leaves it
        /// false, so the next call tries for the human skin again.
        /// </summary>
        private static bool _voiceSkinsAlreadySet;

        private const int SYNTHETIC_VOICE_SKIN_ID = 202;
        private const int HUMAN_VOICE_SKIN_ID = 2000;

        private class VoiceSkinManager
        {
            private readonly int _syntheticVoiceSkinId;
            private readonly int _humanVoiceSkinId;

            /// <summary>
            /// The catalog singleton is fetched on first use rather than when the manager is built.
            /// </summary>
            private readonly Lazy<VoiceCatalog> _voiceCatalog = new Lazy<VoiceCatalog>(() => VoiceCatalog.Instance);

            public VoiceSkinManager(in int syntheticVoiceSkinId, in int humanVoiceSkinId)
            {
                _syntheticVoiceSkinId = syntheticVoiceSkinId;
                _humanVoiceSkinId = humanVoiceSkinId;
            }

            /// <summary>
            /// A null result from the local lookup is treated as not installed.
            /// </summary>
            public bool TryGetHuman(out VoiceSkin voiceSkin)
            {
                voiceSkin = _voiceCatalog.Value.GetLocalVoiceSkin(_humanVoiceSkinId);
                return voiceSkin != null;
            }

            public bool TryGetSynthetic(out VoiceSkin voiceSkin)
            {
                voiceSkin = _voiceCatalog.Value.GetLocalVoiceSkin(_syntheticVoiceSkinId);
                return voiceSkin != null;
            }

            /// <summary>
            /// Starts the catalog download and awaits the listener; the result is true only when
            /// the catalog reports Error.None.
            /// </summary>
            public async Task<bool> DownloadSynthetic()
            {
                var downloadListener = new DownloadListener();
                _voiceCatalog.Value.DownloadVoice(_syntheticVoiceSkinId, downloadListener);
                return await downloadListener.WaitForCompletedDownload();
            }

            public async Task<bool> DownloadHuman()
            {
                var downloadListener = new DownloadListener();
                _voiceCatalog.Value.DownloadVoice(_humanVoiceSkinId, downloadListener);
                return await downloadListener.WaitForCompletedDownload();
            }

            /// <summary>
            /// Bridges the Java download callback to a Task; TrySetResult ignores any second
            /// callback.
            /// </summary>
            private class DownloadListener : Java.Lang.Object, VoiceCatalog.IOnDownloadDoneListener
            {
                private readonly TaskCompletionSource<bool> _task = new TaskCompletionSource<bool>();

                public Task<bool> WaitForCompletedDownload()
                {
                    return _task.Task;
                }

                public void OnDownloadDone(VoiceCatalog.Error error)
                {
                    Console.WriteLine($"SROUTING voice downloaded {error.Value()}" + $" ({error})");

                    _task.TrySetResult(error == VoiceCatalog.Error.None);
                }
            }
        }

        public static void DownloadIfNeededAndSetVoiceSkin()
        {
            if (_voiceSkinsAlreadySet)
            {
                return;
            }

            VoiceSkinManager manager = new VoiceSkinManager(SYNTHETIC_VOICE_SKIN_ID, HUMAN_VOICE_SKIN_ID);
            NavigationManager navigationManager = NavigationManager.Instance;
            // If the human skin is installed, it is applied directly; if SetVoiceSkin reports an
            // error, the flag stays false and no download starts.
            if (manager.TryGetHuman(out VoiceSkin human))
            {
                Console.WriteLine($"SROUTING Voice skin try set to human");
                if (navigationManager.VoiceGuidanceOptions.SetVoiceSkin(human) == NavigationManager.Error.None)
                {
                    Console.WriteLine($"SROUTING Voice skin set to human");
                    _voiceSkinsAlreadySet = true;
                }
            }
            else if (manager.TryGetSynthetic(out VoiceSkin synthetic))
            {
                // If only the synthetic skin is installed, guidance gets a voice at once, and the
                // human skin is fetched in the background and switched to when it downloads and
                // applies.
                navigationManager.VoiceGuidanceOptions.SetVoiceSkin(synthetic);
                Console.WriteLine($"SROUTING Voice skin set to synthetic");
                // The task is not awaited, so this method returns while the download runs.
                Task.Run(async () =>
                {
                    Console.WriteLine($"SROUTING Voice skin download human");
                    bool success = await manager.DownloadHuman();
                    if (success)
                    {
                        Console.WriteLine($"SROUTING Downloaded");
                        // The skin is looked up again after the download, because the earlier
                        // lookup returned null.
                        if (manager.TryGetHuman(out VoiceSkin voiceSkin))
                        {
                            Console.WriteLine($"SROUTING Voice skin try set to human");
                            if (navigationManager.VoiceGuidanceOptions.SetVoiceSkin(voiceSkin) ==
                                NavigationManager.Error.None)
                            {
                                Console.WriteLine($"SROUTING Voice skin set to human");
                                _voiceSkinsAlreadySet = true;
                            }
                        }
                    }
                }).ConfigureAwait(false);
                
            }
            else
            {
                // If neither skin is installed, the synthetic skin is downloaded first and then
                // the human one, in sequence; the human download runs even if the synthetic one
                // failed.
                Task.Run(async () =>
                {
                    Console.WriteLine($"SROUTING Voice skin download synthetic");
                    bool success = await manager.DownloadSynthetic();
                    if (success)
                    {
                        Console.WriteLine($"SROUTING Downloaded");
                        if (manager.TryGetSynthetic(out VoiceSkin voiceSkin))
                        {
                            Console.WriteLine($"SROUTING Voice skin set to synthetic");
                            // The result of setting the synthetic skin is not checked and leaves
                            // the flag false, so a later human success still replaces it.
                            navigationManager.VoiceGuidanceOptions.SetVoiceSkin(voiceSkin);
                        }
                    }

                    Console.WriteLine($"SROUTING Voice skin download human");
                    success = await manager.DownloadHuman();
                    if (success)
                    {
                        Console.WriteLine($"SROUTING Downloaded");
                        if (manager.TryGetHuman(out VoiceSkin voiceSkin))
                        {
                            Console.WriteLine($"SROUTING Voice skin try set to human");
                            if (navigationManager.VoiceGuidanceOptions.SetVoiceSkin(voiceSkin) ==
                                NavigationManager.Error.None)
                            {
                                Console.WriteLine($"SROUTING Voice skin set to human");
                                _voiceSkinsAlreadySet = true;
                            }
                        }
                    }
                }).ConfigureAwait(false);
                
            }
        }
    }
}
