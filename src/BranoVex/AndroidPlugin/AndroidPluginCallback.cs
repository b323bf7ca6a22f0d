/*
 * Unity component with string-taking methods. GcmRegistrationIdUpdated logs the id and raises
 * OnGcmIdReceived only when a handler is attached. The other three methods write to the Unity log
 * at info, warning or error level with a "JavaPlugin: " prefix.
 */
using System;
using UnityEngine;

namespace BranoVex.AndroidPlugin
{
    public class AndroidPluginCallback : MonoBehaviour
    {
        public event Action<string> OnGcmIdReceived;

        public void GcmRegistrationIdUpdated(string regId)
        {
            Debug.Log("Got callback for reg id of gcm: " + regId);
            
            if(OnGcmIdReceived != null)
            {
                OnGcmIdReceived(regId);
            }
        }

        public void LogInfo(string msg)
        {
            Debug.Log("JavaPlugin: " + msg);
        }

        public void LogWarning(string msg)
        {
            Debug.LogWarning("JavaPlugin: " + msg);
        }

        public void LogError(string msg)
        {
            Debug.LogError("JavaPlugin: " + msg);
        }
    }
}
