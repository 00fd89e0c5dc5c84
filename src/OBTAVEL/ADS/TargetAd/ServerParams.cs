/*
 * Serializable ad request parameters: delay defaults to five seconds and content to AdContent.Any.
 */
using System;
using UnityEngine;

namespace OBTAVEL.ADS.TargetAd
{
    [Serializable]
    public sealed class ServerParams
    {
        /// <summary>
        /// Also used as the default value of delay below.
        /// </summary>
        public const int delayCloseSeconds = 5;
        public const string mainGroupName = "main";

        public ModelType model;
        public string group;
        public int delay = delayCloseSeconds;
        public AdContent content = AdContent.Any;
    }
}
