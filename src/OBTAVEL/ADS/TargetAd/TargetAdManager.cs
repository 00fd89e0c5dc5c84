/*
 * Each load gets the next model id in a static dictionary and is reported loaded at once, since
 * nothing is fetched. Showing looks the id up, reports the open and builds a window on its own
 * canvas whose close button appears after the params' delay. Closing keeps the id, so the ad can
 * be shown again until Destroy removes the id and disposes the adapter. Show and Destroy ignore
 * unknown ids.
 */
using System.Collections;
using System.Collections.Generic;
using OBTAVEL.SceneManagement;
using UnityEngine;

namespace OBTAVEL.ADS.TargetAd
{
    /// <summary>
    /// House interstitials that the ad network's adapter asks the game for: each load is kept under a
    /// model id; showing one opens a plain window whose close is offered after the params' delay.
    /// </summary>
    public static class TargetAdManager
    {
        /// <summary>
        /// Entries stay until Destroy; closing a window does not remove one.
        /// </summary>
        static readonly Dictionary<int, AdapterHandler> handlers = new Dictionary<int, AdapterHandler>();
        /// <summary>
        /// Pre-incremented, so the first load gets id 1.
        /// </summary>
        static int lastModelId;

        /// <summary>
        /// The params in the JSON text; defaults for what it does not give or cannot be read.
        /// </summary>
        public static ServerParams ParseServerParams(string json)
        {
            try
            {
                ServerParams result = string.IsNullOrEmpty(json) ? null : JsonUtility.FromJson<ServerParams>(json);
                return result ?? new ServerParams();
            }
            catch (System.Exception e)
            {
                AdsManager.LogMessage("TargetAdManager: bad server params: " + e.Message, true);
                return new ServerParams();
            }
        }

        public static int LoadInterstitial(AdapterHandler handler)
        {
            int modelId = ++lastModelId;
            handlers[modelId] = handler;
            // Called before the id is returned, so the adapter hears of the load before its caller
            // has the id.
            handler.adapter.OnInterAdLoaded();
            return modelId;
        }

        public static void ShowInterstitial(int modelId)
        {
            AdapterHandler handler;
            if (!handlers.TryGetValue(modelId, out handler))
                return;

            handler.adapter.OnInterAdOpened();
            new HouseAdWindow(handler);
        }

        public static void Destroy(int modelId)
        {
            AdapterHandler handler;
            if (handlers.TryGetValue(modelId, out handler))
            {
                handlers.Remove(modelId);
                handler.adapter.Dispose();
            }
        }

        class HouseAdWindow : CanvasConstructor
        {
            readonly AdapterHandler handler;

            public HouseAdWindow(AdapterHandler handler) : base("HouseAd", CreateCanvas())
            {
                this.handler = handler;
                baseObject.AddComponent<UnityEngine.UI.Image>();
                AddButton(baseTran, "House Ad", handler.adapter.OnInterAdClicked);
                GameObject close = AddButton(baseTran, "Close Ad", Close).gameObject;
                close.SetActive(false);
                // The window is not a MonoBehaviour, so the wait runs on ServiceFade; real time
                // keeps a zero timeScale from holding the button back.
                ServiceFade.Run(OfferClose(close, handler.serverParams.delay));
            }

            static RectTransform CreateCanvas()
            {
                RectTransform root;
                // Below ServiceFade's cover, which sorts at 1000.
                CanvasConstructor.CreateCanvas("HouseAd", RenderMode.ScreenSpaceOverlay, out root).sortingOrder = 500;
                return root;
            }

            static IEnumerator OfferClose(GameObject close, float delay)
            {
                yield return new WaitForSecondsRealtime(delay);
                // This canvas is not kept across scene loads, so the button may be gone by now.
                if (close != null) close.SetActive(true);
            }

            void Close()
            {
                // The base object's parent is the canvas root, so the whole canvas is removed.
                Object.Destroy(baseTran.parent.gameObject);
                handler.adapter.OnInterAdClosed();
            }
        }
    }
}
