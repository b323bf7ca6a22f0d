/*
 * Manages a registration panel on a Unity UI canvas, opened from a button shown at the game table.
 * Opening the panel calls EnableColliders(false) on the NGUI UIRoot object, and closing it calls
 * EnableColliders(true). The close listener is attached only while the panel is open.
 * OnJoinedTable shows the open button after one second, and DisableOpenButton hides it and closes
 * any open panel. The static Instance points at the first component to wake.
 */
using Rummy.GameTable.Event;
using UnityEngine;
using UnityEngine.UI;
using BranoVex.EventDispatcher;
using BranoVex.Interface.Common.Util;

namespace Rummy.NewRewards
{
    public class RewardRegistration : MonoBehaviour
    {
        public static RewardRegistration Instance { get; private set; }

        [SerializeField]
        private Button m_BtnOpen;
        [SerializeField]
        private Button m_BtnClose;

        [Header("Registration Panel References")]
        [SerializeField]
        private Canvas m_RegistrationCanvas;
        [SerializeField]
        private InputField m_InputUserId;
        [SerializeField]
        private InputField m_InputPassword;
        [SerializeField]
        private InputField m_InputEmailOrMobile;
        [SerializeField]
        private Button m_BtnRegister;
        [SerializeField]
        private Text m_TextPlayerCount;
        [SerializeField]
        private Text m_TextRewardAmount;
        [SerializeField]
        private GameObject m_NGuiRootRef;

        private const string DefaultPlayerCount = "5 Million";
        private const string PlayerCountPostfix = " + Players";

        private void Awake()
        {
            if (Instance != null && Instance != this)
            {
                // A second copy destroys its own GameObject, so Instance keeps referring to the
                // first.
                Destroy(gameObject);
            }
            else
            {
                Instance = this;
            }

            // The panel always starts hidden, whatever the canvas state in the scene.
            m_RegistrationCanvas.enabled = false;
            SubscribeEvents();
        }

        private void SubscribeEvents()
        {
            // The open button is optional and checked for null, while the register button is
            // expected to be assigned.
            if (m_BtnOpen) m_BtnOpen.onClick.AddListener(OnOpenPanel);
            m_BtnRegister.onClick.AddListener(OnClickRegister);
        }

        public void OnJoinedTable()
        {
            // The call goes through Invoke by method name, so the string must match
            // EnableOpenButton exactly.
            Invoke("EnableOpenButton", 1.0f);
        }

        public void EnableOpenButton()
        {
            if (m_BtnOpen)
            {
                m_BtnOpen.gameObject.SetActive(true);
            }
        }

        public void DisableOpenButton()
        {
            if (m_BtnOpen)
            {
                m_BtnOpen.gameObject.SetActive(false);
            }
            // Going through OnClosePanel restores the open button, removes the close listener and
            // turns the NGUI colliders back on, instead of only hiding the canvas.
            if (m_RegistrationCanvas.enabled) OnClosePanel();
        }

        private void OnOpenPanel()
        {
            m_RegistrationCanvas.enabled = true;
            // Making the open button non-interactable stops a second open from adding a second
            // close listener.
            m_BtnOpen.interactable = false;
            if (m_BtnClose) m_BtnClose.onClick.AddListener(OnClosePanel);

            // The UIRoot is looked up again on each open and close, overwriting the serialized
            // reference.
            m_NGuiRootRef = FindObjectOfType<UIRoot>().gameObject;
            if (m_NGuiRootRef != null) m_NGuiRootRef.EnableColliders(false);
        }

        private void OnClosePanel()
        {
            m_RegistrationCanvas.enabled = false;
            m_BtnOpen.interactable = true;
            // Removing the listener added on open keeps close handlers from piling up across
            // repeated opens.
            if (m_BtnClose) m_BtnClose.onClick.RemoveListener(OnClosePanel);

            m_NGuiRootRef = FindObjectOfType<UIRoot>().gameObject;
            if (m_NGuiRootRef != null) m_NGuiRootRef.EnableColliders(true);
        }

        private void OnClickRegister()
        {
            if (ValidateData())
            {
            }
        }

        private bool ValidateData()
        {
            return true;
        }
        
        private void OnDestroy()
        {
            // Both removals mirror SubscribeEvents, including the same null check on the open
            // button.
            if (m_BtnOpen) m_BtnOpen.onClick.RemoveListener(OnOpenPanel);
            m_BtnRegister.onClick.RemoveListener(OnClickRegister);
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
