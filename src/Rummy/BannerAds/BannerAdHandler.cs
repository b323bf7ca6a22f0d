/*
 * Shows one banner ad on a canvas, chosen by rotating through the configured ad entries using the
 * stored launch count, so successive launches cycle through the list. A click sends an analytics
 * design event tagged with the lobby or in-game context, then opens either a raw http link or a
 * Play Store page built from the entry's package name. Other code controls visibility through
 * EnableMainMenuAd, EnableAdAfter and DisableAd. The static Instance points at the first handler
 * to wake.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Rummy.BannerAds
{
    public class BannerAdHandler : MonoBehaviour
    {
        private const string PlayStoreUrl = "https://play.google.com/store/apps/details?id=";
        private const string PreEventCodeForLobby = "ad_lobby";
        private const string PreEventCodeForInGame = "ad_ingame";

        public static BannerAdHandler Instance { get; private set; }

        [SerializeField]
        private Canvas m_Canvas;
        [SerializeField]
        private Button m_AdButton;
        [SerializeField]
        private Image m_AdBtnImage;

        [SerializeField]
        private BannerAdData[] m_AdData;

        private int mAppLaunchCounter;
        private int mActiveBannerIndex;
        private int mAdLength;
        private bool mIsInGameScene;

        [System.Serializable]
        public struct BannerAdData
        {
            public string AdName;
            public Sprite AdSprite;
            public string PackageName;
        }

        private void Awake()
        {
            // A second handler destroys its own GameObject, so Instance keeps pointing at the
            // first one.
            if (Instance != null && Instance != this)
            {
                Destroy(gameObject);
            }
            else
            {
                Instance = this;
            }
        }

        private void Start()
        {
            // The ad stays hidden until an entry is chosen; with no entries the button is hidden
            // and no click listener is ever added.
            m_Canvas.enabled = false;
            mAdLength = m_AdData.Length;
            if (mAdLength == 0)
            {
                m_AdButton.gameObject.SetActive(false);
                return;
            }

            mAppLaunchCounter = PlayerPrefs.GetInt(AppLaunchCounter.PrefsLaunchCount);
            // The count from AppLaunchCounter picks the entry by modulo, for example a count of 7
            // with 3 ads gives index 1.
            mActiveBannerIndex = mAppLaunchCounter % mAdLength;
            m_AdBtnImage.sprite = m_AdData[mActiveBannerIndex].AdSprite;
            m_AdButton.onClick.AddListener(OnClickAd);

            m_Canvas.enabled = true;
        }

        private void OnClickAd()
        {
            // For example, an in-game click on an entry named "x" sends the event "ad_ingame_x".
            string eventName = string.Format("{0}_{1}",
                                             mIsInGameScene ? PreEventCodeForInGame : PreEventCodeForLobby,
                                             m_AdData[mActiveBannerIndex].AdName);
            GA.API.Design.NewEvent(eventName);
            Debug.Log("Banner Ad Click Event: " + eventName);

            string urlToOpen = null;
            string packageName = m_AdData[mActiveBannerIndex].PackageName.Trim();
            // A value that is already an http or https link is opened as given, and anything else
            // is treated as an app id and appended to the Play Store URL.
            if (packageName.StartsWith("http"))
            {
                urlToOpen = packageName;
            }
            else
            {
                urlToOpen = $"{PlayStoreUrl}{packageName}";
            }
            Application.OpenURL(urlToOpen);
        }

        private void OnDestroy()
        {
            m_AdButton.onClick.RemoveAllListeners();
            if (Instance == this)
            {
                Instance = null;
            }
        }

        public void EnableMainMenuAd()
        {
            m_Canvas.enabled = true;
            // Clicks from here on are reported with the lobby prefix.
            mIsInGameScene = false;
        }
        
        public void EnableAdAfter(float waitTime)
        {
            // Cancelling first makes repeated calls restart the wait instead of queueing several
            // enables, and the in-game flag is set only once the delay elapses.
            CancelInvoke(nameof(EnableAd));
            Invoke(nameof(EnableAd), waitTime);
        }

        private void EnableAd()
        {
            m_Canvas.enabled = true;
            mIsInGameScene = true;
        }

        public void DisableAd() { m_Canvas.enabled = false; }
    }
}
