/*
 * Chooses a voice package for guidance from the shared voice catalog, preferring the human
 * package, falling back to the synthetic one, and downloading missing packages in the background.
 * The public method sets an installed package at once when it can, then starts an unawaited task
 * that downloads and switches to the human voice. VoiceSkinManager wraps catalog lookups and turns
 * the catalog's delegate callbacks into awaitable tasks through DownloadDelegate, which holds one
 * completion for the catalog refresh and one per package ID.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NMAKit;

namespace ObviVik.Here.iOS.Helpers
{
	internal static class VoiceSkinsHelper
	{
		private const int SYNTHETIC_VOICE_SKIN_ID = 202;
		private const int HUMAN_VOICE_SKIN_ID = 2000;

		/// <summary>
		/// Set only once the human package is in use, after which calls return at once; while only
		/// the synthetic voice is set, each call checks again and may start the human download
		/// again.
		/// </summary>
		private static bool _voiceSkinsAlreadySet;

		public static void DownloadIfNeededAndSetVoiceSkin()
		{
			if (_voiceSkinsAlreadySet)
				return;

			// A new manager per call means a new delegate each time, while the catalog and
			// navigation manager are the shared instances.
			var manager = new VoiceSkinManager(SYNTHETIC_VOICE_SKIN_ID, HUMAN_VOICE_SKIN_ID);
			var navigationManager = NMANavigationManager.SharedNavigationManager;
			
			if (manager.TryGetHuman(out var human))
			{
				Console.WriteLine($"SROUTING Voice skin try set to human");
				navigationManager.VoicePackage = human;
				navigationManager.VoiceEnabled = true;
				Console.WriteLine($"SROUTING Voice skin set to human");
				_voiceSkinsAlreadySet = true;
				return;
			}

			if (manager.TryGetSynthetic(out var synthetic))
			{
				navigationManager.VoicePackage = synthetic;
				navigationManager.VoiceEnabled = true;
				Console.WriteLine($"SROUTING Voice skin set to synthetic");

				// The task is not awaited, so this method returns while the human package
				// downloads; the synthetic voice stays until that download and install succeed.
				Task.Run(async () =>
					{
						Console.WriteLine($"SROUTING Voice skin download human");
						if (await manager.DownloadHuman())
						{
							Console.WriteLine($"SROUTING Downloaded");
							if (manager.TryGetHuman(out var human))
							{
								Console.WriteLine($"SROUTING Voice skin try set to human");
								navigationManager.VoicePackage = human;
								navigationManager.VoiceEnabled = true;
								Console.WriteLine($"SROUTING Voice skin set to human");
								_voiceSkinsAlreadySet = true;
							}
						}
					})
					.ConfigureAwait(false);
			}
			else
			{
				// With neither package installed, synthetic is fetched first and human then
				// replaces it; a failed synthetic download does not stop the human attempt.
				Task.Run(async () =>
					{
						Console.WriteLine($"SROUTING Voice skin download synthetic");
						if (await manager.DownloadSynthetic())
						{
							Console.WriteLine($"SROUTING Downloaded");
							if (manager.TryGetSynthetic(out var synthetic))
							{
								Console.WriteLine($"SROUTING Voice skin set to synthetic");
								navigationManager.VoicePackage = synthetic;
								navigationManager.VoiceEnabled = true;
							}
						}

						Console.WriteLine($"SROUTING Voice skin download human");
						if (await manager.DownloadHuman())
						{
							Console.WriteLine($"SROUTING Downloaded");
							if (manager.TryGetHuman(out var human))
							{
								Console.WriteLine($"SROUTING Voice skin try set to human");
								navigationManager.VoicePackage = human;
								navigationManager.VoiceEnabled = true;
								Console.WriteLine($"SROUTING Voice skin set to human");
								_voiceSkinsAlreadySet = true;
							}
						}

					})
					.ConfigureAwait(false);
			}
		}


		private class VoiceSkinManager
		{
			private readonly uint _syntheticVoiceSkinId;
			private readonly uint _humanVoiceSkinId;
			/// <summary>
			/// The shared catalog is fetched on first use.
			/// </summary>
			private readonly Lazy<NMAVoiceCatalog> _voiceCatalog = new Lazy<NMAVoiceCatalog>(() => NMAVoiceCatalog.SharedVoiceCatalog);
			private readonly Lazy<DownloadDelegate> _downloadDelegate = new Lazy<DownloadDelegate>(() => new DownloadDelegate());

			public VoiceSkinManager(in uint syntheticVoiceSkinId, in uint humanVoiceSkinId)
			{
				_syntheticVoiceSkinId = syntheticVoiceSkinId;
				_humanVoiceSkinId = humanVoiceSkinId;
			}

			public bool TryGetHuman(out NMAVoicePackage voiceSkin)
			{
				// Only installed packages count; a null InstalledVoicePackages list yields false.
				voiceSkin = _voiceCatalog.Value.InstalledVoicePackages?.FirstOrDefault(x => x.PackageId == _humanVoiceSkinId);
				return voiceSkin != null;
			}

			public bool TryGetSynthetic(out NMAVoicePackage voiceSkin)
			{
				voiceSkin = _voiceCatalog.Value.InstalledVoicePackages?.FirstOrDefault(x => x.PackageId == _syntheticVoiceSkinId);
				return voiceSkin != null;
			}

			public async Task<bool> DownloadSynthetic()
			{
				return await DownloadVoice(_syntheticVoiceSkinId);
			}

			public async Task<bool> DownloadHuman()
			{
				return await DownloadVoice(_humanVoiceSkinId);
			}

			/// <summary>
			/// Completes when the delegate reports the catalog refresh, true when there is no error
			/// or the code is 0; nothing completes it if no callback arrives.
			/// </summary>
			private Task<bool> DownloadCatalog()
			{
				var tcs = new TaskCompletionSource<bool>();

				_downloadDelegate.Value.DownloadCatalogResult = tcs;
				_voiceCatalog.Value.Delegate = _downloadDelegate.Value;

				_ = _voiceCatalog.Value.UpdateVoiceCatalog;

				return tcs.Task;
			}

			private async Task<bool> DownloadVoice(uint voiceSkinId)
			{
				// A package unknown to the local catalog triggers one refresh and one more lookup;
				// if it is still missing the result is false.
				var voicePackage = _voiceCatalog.Value.VoicePackageWithId(voiceSkinId);
				if (voicePackage == null)
				{
					if (!await DownloadCatalog()) 
						return false;
					voicePackage = _voiceCatalog.Value.VoicePackageWithId(voiceSkinId);
					if (voicePackage == null)
						return false;
				}

				if (voicePackage.Installed)
					return true;

				var tcs = new TaskCompletionSource<bool>();
				// The completion is registered before the install starts, so a fast callback finds
				// it.
				_downloadDelegate.Value.AddVoiceSkinDownload(voiceSkinId, tcs);
				// A package already in the local catalog skipped the refresh that attaches the delegate.
				_voiceCatalog.Value.Delegate = _downloadDelegate.Value;
				_voiceCatalog.Value.InstallVoicePackage(voicePackage);

				// Waits until VoiceCatalogDidInstallPackageWithError completes it for this package
				// ID.
				return await tcs.Task;
			}

			private class DownloadDelegate : NMAVoiceCatalogDelegate
			{
				/// <summary>
				/// One pending completion per package ID; registering the same ID again replaces
				/// the earlier one, which then never completes.
				/// </summary>
				private readonly Dictionary<uint, TaskCompletionSource<bool>> _voiceSkinDownloadResults =
					new Dictionary<uint, TaskCompletionSource<bool>>();

				public TaskCompletionSource<bool> DownloadCatalogResult { get; set; }

				public void AddVoiceSkinDownload(uint voiceSkinId, TaskCompletionSource<bool> tcs)
				{
					_voiceSkinDownloadResults[voiceSkinId] = tcs;
				}

				public override void VoiceCatalogDidUpdateWithError(NMAVoiceCatalog voiceCatalog, Foundation.NSError error)
				{
					DownloadCatalogResult?.TrySetResult(error == null || error.Code == 0);
				} 

				public override void VoiceCatalogDidInstallPackageWithError(NMAVoiceCatalog voiceCatalog, NMAVoicePackage package,
					Foundation.NSError error)
				{
					if (_voiceSkinDownloadResults.TryGetValue((uint) package.PackageId, out var tcs))
					{
						tcs?.TrySetResult(error == null || error.Code == 0);
					}
				}
			}
		}
	}
}
