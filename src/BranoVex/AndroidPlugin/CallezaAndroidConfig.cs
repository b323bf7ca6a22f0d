/*
 * Serializable Android settings: GCM project id and deep link URL, both empty by default.
 */
using System;
using UnityEngine;

namespace BranoVex.AndroidPlugin
{
    [Serializable]
    public class CallezaAndroidConfig
    {
        public string GcmProjectId = string.Empty;
        public string DeepLinkUrl = string.Empty;
    }
}
