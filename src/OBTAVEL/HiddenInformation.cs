/*
 * Builds a hidden diagnostics panel that opens after a burst of taps on a UI element.
 * OnPointerClick counts taps inside a timed window. On the eighth tap, ShowAccessWindow swaps the
 * current scene for a fresh one holding an AccessWindow that asks for a numeric code. A matching
 * entry destroys that window and runs ShowWindow, which builds a HiddenWindow with build info,
 * settings toggles, ad test buttons, live ad load status and provider settings. Both static entry
 * points adjust small and native banner overrides on receivers looked up through ServiceFade, and
 * both windows return to the first scene from their Cancel or Close buttons.
 */
using OBTAVEL.ADS;
using OBTAVEL.ADS.Core;
using OBTAVEL.IAP;
using OBTAVEL.SceneManagement;
using System;
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.Reflection;
using AdType = OBTAVEL.ADS.Core.AdType;

namespace OBTAVEL
{
	[AddComponentMenu("Miscellaneous/Hidden Information", 1000)]
	[DisallowMultipleComponent]
	public class HiddenInformation : MonoBehaviour, IPointerClickHandler
	{
		/// <summary>
		/// When false, OnPointerClick returns at once, so taps are neither counted nor able to
		/// start the reset timer.
		/// </summary>
		[Header("Information will be show after 7 pointer clicks. Password: 1606")]
		public bool active = true;

		const string sceneName = "HiddenInfo";
		const string passValue = "1606";

		/// <summary>
		/// Taps counted since the first tap of the current series; set back to zero by the timed
		/// ClearCountClicks or when the panel opens.
		/// </summary>
		int clicksInRow = 0;

		static Action viewUpdate;

		void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
		{
			if (!active) return;

			// Only the first tap of a series schedules the reset, 8 seconds later, and later taps
			// do not push it back, so the whole series must fit inside those 8 seconds.
			if (clicksInRow == 0)
				DelayedCallHandler.Invoke(this, ClearCountClicks, 8f, false, false);
			clicksInRow++;

			// Strictly greater than 7: taps one to seven raise the count to 7, and the eighth
			// makes it 8, which opens the access window.
			if (clicksInRow > 7)
			{
				// Stops pending Invoke calls on this component and zeroes the count, so the next
				// tap starts a new series with its own reset timer.
				CancelInvoke();
				clicksInRow = 0;

				ShowAccessWindow();
			}
		}

		/// <summary>
		/// Static, so it can be called without a tapped component; the step order matters: screen
		/// fade and loading UI first, then the new scene, the access window and the overrides, then
		/// hide and fade back in.
		/// </summary>
		public static void ShowAccessWindow()
		{
			// The empty scene is created before the current scene is unloaded, so there is always
			// a scene to hold the windows built next.
			SceneManager.CreateScene(sceneName);
			ServiceFade.FadeScreen(1f, 0, null);
			ServiceFade.ShowLoadingUI();
			SceneManager.UnloadScene(SceneLoaderBase.GetCurrentSceneName());

			// ShowWindow is the success callback; with the default destroy flag the access canvas
			// is destroyed before ShowWindow builds the panel.
			new AccessWindow(passValue, ShowWindow);

			// Passes false as the first override argument while the code prompt is up, whereas
			// ShowWindow later passes null; the null checks let this run when no receiver exists.
			SmallBannerAdLifecycle smLifecycle = ServiceFade.FindReceiver<SmallBannerAdLifecycle>();
			if (smLifecycle != null) smLifecycle.OverrideSettings(false, AdPosition.Инструменты, null);

			NativeBannerAdLifecycle nativeLifecycle = ServiceFade.FindReceiver<NativeBannerAdLifecycle>();
			if (nativeLifecycle != null) nativeLifecycle.OverrideSettings(false, AdPosition.Инструменты, null);
			ServiceFade.NotifySceneLoaded(sceneName);

			ServiceFade.HideLoadingUI();
			ServiceFade.FadeScreen(0f, 0.5f, null);
		}

		/// <summary>
		/// Runs as the AccessWindow success callback; it creates no scene or loading UI itself and
		/// uses the scene set up by ShowAccessWindow.
		/// </summary>
		public static void ShowWindow()
		{
			new HiddenWindow();

			SmallBannerAdLifecycle smLifecycle = ServiceFade.FindReceiver<SmallBannerAdLifecycle>();
			if (smLifecycle != null) smLifecycle.OverrideSettings(null, AdPosition.Инструменты, null);

			NativeBannerAdLifecycle nativeLifecycle = ServiceFade.FindReceiver<NativeBannerAdLifecycle>();
			if (nativeLifecycle != null) nativeLifecycle.OverrideSettings(null, AdPosition.Инструменты, null);
			ServiceFade.NotifySceneLoaded(sceneName);

			ServiceFade.FadeScreen(0f, 0.5f, null);
		}

		void ClearCountClicks()
		{
			clicksInRow = 0;
		}

		/// <summary>
		/// Code prompt canvas: a masked digit field plus Enter and Cancel buttons, all stacked by a
		/// vertical layout with 50 padding and 10 spacing.
		/// </summary>
		public class AccessWindow : CanvasConstructor
		{
			public readonly InputField passwordInput;
			public readonly string targetValue;
			public bool destroyWindowOnSuccses;

			/// <summary>
			/// The constructor assigns the given delegate directly, replacing any earlier handlers;
			/// CheckValidPassword does nothing while it is null.
			/// </summary>
			public event Action OnSuccses;

			public AccessWindow(string password, Action OnSuccses, bool destroyWindowOnSuccses = true) : base("AccessWindow", CreateCanvas())
			{
				this.OnSuccses = OnSuccses;
				this.targetValue = password;
				this.destroyWindowOnSuccses = destroyWindowOnSuccses;

				Image bgImg = baseObject.AddComponent<Image>();
				bgImg.color = new Color32(200, 127, 127, 255);
				VerticalLayoutGroup verticalGroup = baseTran.gameObject.AddComponent<VerticalLayoutGroup>();
				verticalGroup.padding = new RectOffset(50, 50, 50, 50);
				verticalGroup.spacing = 10;

				passwordInput = AddInputField(baseTran);
				passwordInput.contentType = InputField.ContentType.Pin;
				passwordInput.characterValidation = InputField.CharacterValidation.Integer;
				// onEndEdit checks the code whenever editing of the field ends, and the Enter
				// button runs the same check through the parameterless overload.
				passwordInput.onEndEdit.AddListener(CheckValidPassword);

				AddButton(baseTran, "Enter", CheckValidPassword);
				AddButton(baseTran, "Cancel", LoadFirstScene);
            }

			static RectTransform CreateCanvas()
			{
				RectTransform rootCanvas;
				Canvas canv = CreateCanvas("AccessWindow", RenderMode.ScreenSpaceOverlay, out rootCanvas);
				canv.sortingOrder = -500; // Prepend to AdBanner view

				return rootCanvas;
            }

			void CheckValidPassword()
			{
				CheckValidPassword(passwordInput.text);
			}

			/// <summary>
			/// Exact string match only; a wrong code does nothing, with no message and no clearing
			/// of the field, and each matching check invokes the callback again.
			/// </summary>
			void CheckValidPassword(string content)
			{
				if (OnSuccses != null && content == targetValue)
				{
					// Destroying first removes the access canvas before the success handler builds
					// the next window.
					if (destroyWindowOnSuccses) DestroyWindow();
					OnSuccses.Invoke();
				}
			}

			public void DestroyWindow()
			{
				// Destroys the parent of baseTran and with it everything below it, not just the
				// content object.
				UnityEngine.Object.Destroy(baseTran.parent.gameObject);
			}

			public void LoadFirstScene()
			{
                // Resets the interstitial timer before returning to the first scene; CloseWindow
                // does the same pair.
                ManagerGoogle.ResetLastInterstitialTime();
				SceneLoaderBase.SwitchToScene(SceneLoaderBase.first_scene, TransitionMethod.A);
			}
		}

		/// <summary>
		/// Debug panel laid out from the top down: originaLocalHeight is a running offset, each
		/// block is placed at minus that offset and then adds its own height, and the final total
		/// becomes the window height so the view can scroll.
		/// </summary>
		public class HiddenWindow : CanvasConstructor
		{
			public Toggle homeOrCommercial;
			public Toggle bannerOrNative;
			public Text adEventsText;
			public Text adsEnabledInfo;

			private Text lastAdInfo;
			private Text lastRewardedInfo;
			private string lastRewardedProviderInfo;

			/// <summary>
			/// Per ad type, per network, the last reported ready flag; UpdateAdStatus uses it only
			/// to decide which pairs to list and asks the manager for live load state.
			/// </summary>
			Dictionary<AdType, Dictionary<AdNetwork, bool>> adEventReady = new Dictionary<AdType, Dictionary<AdNetwork, bool>>();

			public HiddenWindow() : base(sceneName, CreateCanvas())
			{
				float originaLocalHeight = 5;
				Image bgImg = baseObject.AddComponent<Image>();
				bgImg.color = new Color32(115, 200, 215, 255);

				RectTransform bg;
				RectTransform window = AddRectView(baseTran, 1000f, out bg);
				bg.anchorMin = new Vector2(0f, 0.17f);
				bg.anchorMax = Vector2.one;
				bg.sizeDelta = Vector2.zero;

				Text infoText = AddText(window, Vector2.up, Vector2.one, 0f);
				infoText.alignment = TextAnchor.UpperCenter;
				infoText.resizeTextMaxSize = 30;
				infoText.rectTransform.pivot = new Vector2(0.5f, 1f);
				infoText.rectTransform.anchoredPosition = new Vector2(0, -originaLocalHeight);

				StringBuilder info = new StringBuilder();
				info.Append("Game v: <b>").Append(Application.version).Append("</b>")
					.AppendLine().Append(ConstSettings.GetApplicationAlias())
				    .Append("\nUnity v: <b>").Append(Application.unityVersion)
					.Append("</b> Prototype v: <b>").Append("5.1.1").Append("</b>");

				infoText.text = info.ToString();
				// Three text lines (version, alias, Unity and prototype line) give 5 + 3 × 30 = 95
				// as the offset for the settings block.
				originaLocalHeight += infoText.text.Split('\n').Length * 30f;

				infoText.rectTransform.sizeDelta = new Vector2(0, originaLocalHeight);

				RectTransform settings = AddVertical(window);
				settings.pivot = Vector2.up;
				// The settings block has a fixed height of 500, which is added to the offset once
				// all of its rows are built.
				settings.sizeDelta = new Vector2(0, 500);
				settings.anchorMin = Vector2.up;
				settings.anchorMax = Vector2.one;
				settings.anchoredPosition = new Vector2(0f, -originaLocalHeight);

				RectTransform hSettings = AddHorizontal(settings);
				AddButton(hSettings, "Rate app", OnRateMe);
				AddButton(hSettings, "Close", CloseWindow);

				RectTransform hSettings1 = AddHorizontal(settings);
				AddToggle(hSettings1, "Enable Music", !AudioController.GetGroup(StreamGroup.MUSIC).IsMuted(), ToggleMusic);
				AddToggle(hSettings1, "Unlock progress", OBTAVELSettings.isUnlockedProgress, OnUnlockProgress);
				AddToggle(hSettings1, "Experimental mode", OBTAVELSettings.settings.experimental_logic, OnChangeExperimentalMode);

				RectTransform hSettings2 = AddHorizontal(settings);
				AddButton(hSettings2, "Show Interstitial", OnShowInterstitial);
				AddButton(hSettings2, "Show Rewarded", OnShowRewarded);
				// Read by the show buttons and passed as their first boolean argument to
				// ManagerGoogle.
				homeOrCommercial = AddToggle(hSettings2, "Home/Commercial", false);

				RectTransform hSettings3 = AddHorizontal(settings);
				AddButton(hSettings3, "Show Small", OnShowAdBanner);
				AddButton(hSettings3, "Hide Small", OnHideAdBanner);
				// On selects the small banner calls, off the native banner calls, in the show,
				// hide and move handlers.
				bannerOrNative = AddToggle(hSettings3, "Banner/Native", true);

				RectTransform hSettings4 = AddHorizontal(settings);
				AddButton(hSettings4, "Left Small", MoveBannerLeft);
				AddButton(hSettings4, "Center Small", MoveBannerCenter);
				AddButton(hSettings4, "Right Small", MoveBannerRight);
				
				RectTransform hSettings5 = AddHorizontal(settings);
				var products_SKU = OBTAVELSettings.settings.products_SKU;
				for (int i = 0; i < products_SKU.Length; i++)
				{
					string productSKU = products_SKU[i].product;
					bool isPurchased = BillingManagerBase.IsProductPurchased(productSKU);
					// One toggle per SKU, starting from its purchase state; the label is the SKU,
					// which ToggleIAPProduct uses to find the product.
					AddToggle(hSettings5, productSKU, isPurchased, ToggleIAPProduct);
                }

				originaLocalHeight += 500f;

				RectTransform adInfo;
				// A row 32 high at the current offset, for example at minus 595 after 95 + 500,
				// split into a quarter for the ads flag and three quarters for the last
				// interstitial.
				AddObject("Last Ad Info", window, out adInfo, new Vector4(0, 1f, 1f, 1f),
			  	  new Rect(0, -originaLocalHeight, 0, 32), 0.5f);

				adsEnabledInfo = AddText(adInfo, Vector2.zero, new Vector2(0.25f, 1f), 0f);
				SetEnableADSIndicator(ManagerGoogle.IsAdmobEnabled());

				lastAdInfo = AddText(adInfo, new Vector2(0.25f, 0f), Vector2.one, 0f);
				UpdateLastInterInfo();

				originaLocalHeight += 32;

				RectTransform lastRewardedTran;
				AddObject("Last rewarded Info", window, out lastRewardedTran, new Vector4(0, 1f, 1f, 1f),
					  new Rect(0, -originaLocalHeight, 0, 32), 0.5f);

				lastRewardedInfo = AddText(lastRewardedTran, new Vector2(0.25f, 0f), Vector2.one, 0f);
				lastRewardedInfo.text = "Last Rewarded information not found";

				originaLocalHeight += 32;

				// Fixed 300 high, filled by UpdateAdStatus.
				adEventsText = AddText(window, Vector2.up, Vector2.one, 300f);
				adEventsText.alignment = TextAnchor.UpperCenter;
				adEventsText.resizeTextMaxSize = 30;
				adEventsText.rectTransform.pivot = new Vector2(0.5f, 1f);
				adEventsText.rectTransform.anchoredPosition = new Vector2(0, -originaLocalHeight);

				originaLocalHeight += 300;

				// Seeds the dictionary for four ad types from AdEventsListener, then renders it
				// once before events arrive.
				InitAdStatus(AdType.Banner);
				InitAdStatus(AdType.Interstitial);
				InitAdStatus(AdType.Rewarded);
				InitAdStatus(AdType.RewardedInterstitial);
				UpdateAdStatus();

				StringBuilder bundleInfo = new StringBuilder();
				bundleInfo.Append("Analytics ID: ").Append(OBTAVELSettings.settings.analytics_id);
				var adProvSettings = OBTAVELSettings.settings.ads_provider_settings;
				for (int i = 0; i < adProvSettings.Length; i++)
				{
					bundleInfo.AppendLine().Append(adProvSettings[i].param).Append(": ").Append(adProvSettings[i].value);
				}

				InputField bundleInput = AddInputField(window);
				bundleInput.readOnly = true;
				bundleInput.lineType = InputField.LineType.MultiLineNewline;
				bundleInput.text = bundleInfo.ToString();
				bundleInput.GetComponent<Image>().color = Color.clear;
				RectTransform bundleInputRect = bundleInput.GetComponent<RectTransform>();
				bundleInputRect.pivot = new Vector2(0.5f, 1f);
				bundleInputRect.anchorMin = new Vector2(0, 1.0f);
				bundleInputRect.anchorMax = Vector2.one;

				// About 35 per line; the analytics line plus two provider entries gives 3 × 35 =
				// 105.
				float textHeight = bundleInput.text.Split('\n').Length * 35;
				bundleInputRect.sizeDelta = new Vector2(0, textHeight);
				bundleInputRect.anchoredPosition = new Vector2(0, -originaLocalHeight);

				originaLocalHeight += textHeight;

				//Resize window for has scrolling in Y-axis
				window.sizeDelta = new Vector2(0, originaLocalHeight);

                // Subscribed last, after adsEnabledInfo and adEventsText exist, because both
                // handlers write to them.
                SubscribeEvents();
            }

			static RectTransform CreateCanvas()
			{
				RectTransform rootCanvas;
				Canvas canv = CreateCanvas(sceneName, RenderMode.ScreenSpaceOverlay, out rootCanvas);
				canv.sortingOrder = -500; // Prepend to AdBanner view

				return rootCanvas;
			}

			/// <summary>
			/// Writes the shared settings field directly, so the change applies to whatever reads
			/// it later.
			/// </summary>
			void OnChangeExperimentalMode(CanvasConstructor.ChangeToggle toggle, bool value)
			{
				OBTAVELSettings.settings.experimental_logic = value;
			}

            private void SubscribeEvents()
            {
                AdEventsListener.OnAdEvent += OnAdStatusChanged;

                ManagerGoogle.OnAdsEnabled += SetEnableADSIndicator;
			}

			/// <summary>
			/// CloseWindow is its only caller, so the subscriptions last until the Close button is
			/// used.
			/// </summary>
			private void UnsubscribeEvents()
			{
                AdEventsListener.OnAdEvent -= OnAdStatusChanged;
                ManagerGoogle.OnAdsEnabled -= SetEnableADSIndicator;
            }
			
			void CloseWindow()
			{
                UnsubscribeEvents();
                ManagerGoogle.ResetLastInterstitialTime();
				SceneLoaderBase.SwitchToScene(SceneLoaderBase.first_scene, TransitionMethod.A);
			}

			void ToggleMusic(ChangeToggle toggle, bool isEnabled)
			{
				AudioController.GetGroup(StreamGroup.MUSIC).Mute(!isEnabled);
			}

			void OnRateMe()
			{
				Application.OpenURL(ConstSettings.GetApplicationMarketURL());
			}

			void OnUnlockProgress(ChangeToggle toggle, bool enabled)
			{
				OBTAVELSettings.isUnlockedProgress = enabled;
			}

			/// <summary>
			/// Called once at construction with the current AdMob state and again on each
			/// OnAdsEnabled event.
			/// </summary>
			void SetEnableADSIndicator(bool enabled)
			{
				adsEnabledInfo.text = "ADS: " + enabled.ToString();
			}

			void OnShowAdBanner()
			{
				if (bannerOrNative.isOn)
					ManagerGoogle.ShowSmallBanner(homeOrCommercial.isOn, AdPosition.Инструменты);
				else
					ManagerGoogle.ShowNativeBanner(homeOrCommercial.isOn);
			}

			void OnHideAdBanner()
			{
				if (bannerOrNative.isOn)
					ManagerGoogle.HideSmallBanner();
				else
					ManagerGoogle.HideNativeBanner();
			}

			void OnShowRewarded()
			{
				// Records the adapter name before showing, so the success and fail messages name
				// the provider as it was at the request.
				lastRewardedProviderInfo = GetMediationNameOnly(AdNetwork.Mediation, AdType.Rewarded);

				// Only when the show starts does the panel hide and hook ShowPanelAgain to the
				// rewarded close event; otherwise it stays visible.
				if (ManagerGoogle.TryShowRewardedVideoAd(OnRewardedSuccses, OnRewardedFail, homeOrCommercial.isOn, true))
				{
					ManagerGoogle.OnRewardedClosed += ShowPanelAgain;
					baseObject.SetActive(false);
				}
			}

			void OnRewardedSuccses()
			{
				lastRewardedInfo.text = "Last Rewarded: Success (" + lastRewardedProviderInfo + ")";
			}

			void OnRewardedFail()
			{
				lastRewardedInfo.text = "Last Rewarded: Fail (" + lastRewardedProviderInfo + ")";
			}

			/// <summary>
			/// Removes itself from both close events, so it runs once whichever ad hooked it, then
			/// refreshes the interstitial info.
			/// </summary>
			void ShowPanelAgain()
			{
				baseObject.SetActive(true);
				ManagerGoogle.OnRewardedClosed -= ShowPanelAgain;
				ManagerGoogle.OnInterstitialClosed -= ShowPanelAgain;

				UpdateLastInterInfo();
			}

			void OnShowInterstitial()
			{
				if (ManagerGoogle.ShowInterstitial(homeOrCommercial.isOn))
				{
					ManagerGoogle.OnInterstitialClosed += ShowPanelAgain;
					baseObject.SetActive(false);
				}
			}

			void MoveBannerRight()
			{
				MoveBannerTo(AdPosition.Справа);
			}

			void MoveBannerCenter()
			{
				MoveBannerTo(AdPosition.Снизу);
			}

			void MoveBannerLeft()
			{
				MoveBannerTo(AdPosition.Слева);
			}

			/// <summary>
			/// Small banners move at 320x50, native banners at 320x80, chosen by the bannerOrNative
			/// toggle.
			/// </summary>
			void MoveBannerTo(AdPosition pos)
			{
				if (bannerOrNative.isOn)
					ManagerGoogle.RefreshSmallBanner(pos, AdSize.Standard_banner_320x50);
				else
					ManagerGoogle.RefreshNativeBanner(pos, AdSize.Native_banner_minimal_320x80);
			}

			void InitAdStatus(AdType source)
			{
				var def = AdEventsListener.GetAdReady(source);
				foreach (var item in def)
				{
					SetAdStatus(item.Key, source, item.Value);
				}
			}

			/// <summary>
			/// Adds the type or network entry when missing and otherwise overwrites the flag.
			/// </summary>
			void SetAdStatus(AdNetwork net, AdType src, bool state)
			{
				if (!adEventReady.ContainsKey(src))
					adEventReady.Add(src, new Dictionary<AdNetwork, bool>() { { net, state } });
				else
				{
					var items = adEventReady[src];
					if (!items.ContainsKey(net))
						items.Add(net, state);
					else
						items[net] = state;
				}
			}

			/// <summary>
			/// Leaves the text unchanged while no manager exists; otherwise it rebuilds the whole
			/// text from scratch.
			/// </summary>
			void UpdateAdStatus()
			{
				if (AdsInterop.manager == null ) { return; }

				StringBuilder sb = new StringBuilder();
				foreach (var ad in adEventReady)
				{
					sb.Append("--- ").Append(ad.Key.ToString()).Append(" ---").AppendLine();
					foreach (var item in ad.Value)
					{
						// Green for loaded and red otherwise; loaded entries add the short adapter
						// name in parentheses, any error is added in brackets, and entries are
						// separated by "; ".
						bool readyStatus = AdsInterop.manager.IsAdLoaded(item.Key, ad.Key);
						if (readyStatus)
							sb.Append("<color=#008000ff>");
						else
							sb.Append("<color=#ff0000ff>");

						sb.Append(item.Key.ToString());
						sb.Append("</color>");

						if (readyStatus)
							sb.Append("(").Append(GetMediationNameOnly(item.Key, ad.Key)).Append(")");

						string errMsg = AdsInterop.manager.GetCurrentErrorMessage(item.Key, ad.Key);
						if (!string.IsNullOrEmpty(errMsg))
							sb.Append("[").Append(errMsg).Append("]");
						sb.Append("; ");
					}
					sb.AppendLine();
				}

				adEventsText.text = sb.ToString();
			}

			/// <summary>
			/// Each event updates one entry and then redraws every type and network.
			/// </summary>
			void OnAdStatusChanged(AdNetwork net, AdType src, bool state)
			{
				SetAdStatus(net, src, state);
				UpdateAdStatus();
			}

			private void UpdateLastInterInfo()
			{
				var adapter = AdsManager.GetLastInterAdapter();
				if (string.IsNullOrEmpty(adapter))
					lastAdInfo.text = "Last Inter information not found";
				else
					lastAdInfo.text = "Last Inter: " + AdsManager.GetLastInterNetwork().ToString() +
						"( " + adapter.Substring(adapter.LastIndexOf('.') + 1) + ")";
			}

			string GetMediationNameOnly(AdNetwork net, AdType src)
			{
				// The null-conditional gives null when there is no manager, which falls through to
				// an empty string.
				string mediName = AdsInterop.manager?.GetMediationAdapterClassName(net, src);
				if (!string.IsNullOrEmpty(mediName))
					return mediName.Substring(mediName.LastIndexOf('.') + 1);

				return string.Empty;
			}

			void ToggleIAPProduct(CanvasConstructor.ChangeToggle toggle, bool isEnabled)
			{
				// Looks up the product by the toggle label, which holds the SKU, then calls the
				// non-public static purchase success or cancel handler of BillingManagerBase by
				// reflection with that SKU.
				ProductProperties product = BillingManagerBase.GetPropertyByName(toggle.label.text);
				if (isEnabled)
				{
					MethodInfo succsessMethod = typeof(BillingManagerBase).GetMethod("PurchaseSucceded", BindingFlags.Static | BindingFlags.NonPublic);
					succsessMethod.Invoke(null, new object[] { product.sku });
				}
				else
				{
					MethodInfo cancelledMethod = typeof(BillingManagerBase).GetMethod("PurchaseCancelled", BindingFlags.Static | BindingFlags.NonPublic);
					cancelledMethod.Invoke(null, new object[] { product.sku });
				}
			}
		}
	}
}
