/*
 * Loading screen that picks its loading parameters each time it is shown. A queued loading message
 * supplies them and a first-time flag when one is waiting; otherwise the current area's descriptor
 * supplies them. UpdateGraphics then replaces the background object with one loaded from the
 * parameters' asset reference, places it under this screen behind its siblings, chooses monster or
 * silhouette by the flag, and sets a random hint.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UISystem.Screens
{
    public class LoadingScreenView : BaseScreen
    {
        [SerializeField]
        private Text m_hintText;
        public Loading.LoadingParameters m_LoadingParameters;
        private Loading.LoadingParameters m_CurrentLoadingParameters;

        public GameObject m_LoadingAssets;
        private bool m_FirstTime = false;

        public override void Init()
        {
            m_CurrentLoadingParameters = m_LoadingParameters;
            UpdateGraphics();
        }

        private void UpdateGraphics()
        {
            // A reference string of 5 characters or fewer counts as no asset, and the current
            // graphics and hint stay as they are.
            if(m_CurrentLoadingParameters.m_LoadingAssets.Length > 5)
            {
                Destroy(m_LoadingAssets);
                m_LoadingAssets = WeakLinkHelper.LoadAsset(m_CurrentLoadingParameters.m_LoadingAssets, typeof(GameObject)) as GameObject;
                m_LoadingAssets.transform.SetParent(transform, false);
                // The first sibling is drawn first in uGUI, so the loaded art sits behind the hint
                // text and the other children.
                m_LoadingAssets.transform.SetAsFirstSibling();
                // The first time, the silhouette shows; on later loads the full monster shows.
                m_LoadingAssets.GetComponent<LoadingAssets>().Show(!m_FirstTime);
                

                m_hintText.text = m_CurrentLoadingParameters.GetRandomText();
            }
        }

        private void LoadingAssetsFinished(UnityEngine.Object asset)
        {
            
        }

        public override void BeforeShow()
        {
            base.BeforeShow();

            Loading.LoadingParameters selectedLoadingParameters = m_LoadingParameters;

            if(Messaging.MessagingManager.Instance.HasQueueItems(Messaging.DefaultChannels.LOADING))
            {
                Messaging.QueuedMessage.LoadingParametersMessage message = (Messaging.QueuedMessage.LoadingParametersMessage)Messaging.MessagingManager.Instance.DequeueMessage(Messaging.DefaultChannels.LOADING);

                // A message with no parameters or empty data keeps the serialized defaults, but
                // its first-time flag still applies.
                if(message.parameters != null && message.parameters.HasData())
                {
                    selectedLoadingParameters = message.parameters;
                }

                m_FirstTime = message.m_FirstTime;
            }else
            {
                selectedLoadingParameters = MapManager.Instance.GetCurrentAreaManager().m_AreaDescriptor.m_LoadingParameters;
            }

            m_CurrentLoadingParameters = selectedLoadingParameters;

            UpdateGraphics();
        }
    }

    
}
