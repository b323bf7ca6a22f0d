/*
 * Deactivates its GameObject through NGUI, checking on Start and on every OnEnable. It does so
 * when the screen's aspect ratio matches the configured one, or, with disableIfOtherRatio set,
 * when it differs. Nothing here reactivates the object.
 */
using UnityEngine;

namespace BranoVex.Util.AspectRatio
{
    /// <summary>
    /// This class disables itself depending on the aspect ratio.
    /// </summary>
    public class AspectRatioDisabler : MonoBehaviour
    {
        public AspectRatio aspectRatio;
        /// <summary>
        /// False hides the object on the matching ratio; true keeps it only on the matching ratio.
        /// </summary>
        public bool disableIfOtherRatio;
	
        private void Start( )
        {
            CheckAspectRatio();
        }
	
        public void OnEnable( )
        {
            CheckAspectRatio();
        }
	
        private void CheckAspectRatio( )
        {
            Debug.Log("Determining which UI version is required based on aspect ratio.");
            AspectRatio aspect = AspectRatioHelper.GetAspectRatio( Screen.width, Screen.height );
            if( aspect == aspectRatio && !disableIfOtherRatio ||
		        aspect != aspectRatio && disableIfOtherRatio )
            {
                NGUITools.SetActive(gameObject, false);
            }
        }
    }
}
