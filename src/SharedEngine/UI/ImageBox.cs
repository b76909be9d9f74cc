/*
 * Shows an image driven by a DataBinder. Setting the binder subscribes to one delegator named
 * after the GameObject for the image compositor and one named with a Color suffix for the tint. An
 * image change swaps the renderer's compositor and requests a clip, which runs in the next
 * LateUpdate before the component disables itself. ReleaseDataBinder undoes both subscriptions and
 * clears the image.
 */
using Shared.Data;
using SharedEngine.States;
using UnityEngine;

namespace SharedEngine.UI
{
    [AddComponentMenu("")]
    public sealed class ImageBox : UIElement
    {
        private DataDelegator<ImageCompositor> m_imageCompositorDelegator;
        private DataDelegator<Color> m_colorDelegator;

        public override DataBinder DataBinder
        {
            set
            {
                // Assigning the same binder again returns here, so observers are not removed and
                // added again.
                if (m_dataBinder == value)
                    return;

                // Releasing first detaches the observers from the old binder's delegators and
                // clears the current image.
                ReleaseDataBinder();

                m_dataBinder = value;
                if (null == m_dataBinder)
                    return;

                // Delegators are looked up by the GameObject's name. For an object named Icon, the
                // keys are Icon and IconColor, and any key that is missing is skipped.
                m_imageCompositorDelegator = m_dataBinder.GetDelegator<ImageCompositor>(name);
                if (null != m_imageCompositorDelegator)
                    m_imageCompositorDelegator.AddObserver(ChangeImage, true);

                m_colorDelegator = m_dataBinder.GetDelegator<Color>(name + "Color");
                if (null != m_colorDelegator)
                    m_colorDelegator.AddObserver(SetCustomColor, true);
            }
        }

        internal override void OnNotifyState(ObserveStateInfo observedStateInfo)
        {
        }

        internal override void ReleaseDataBinder()
        {
            if (null != m_imageCompositorDelegator)
            {
                m_imageCompositorDelegator.RemoveObserver(ChangeImage);
                m_imageCompositorDelegator = null;
            }

            if (null != m_colorDelegator)
            {
                m_colorDelegator.RemoveObserver(SetCustomColor);
                m_colorDelegator = null;
            }

            m_dataBinder = null;

            // Passing null removes the image, so an unbound box shows nothing.
            UIRenderer.ChangeImageCompositor(null);
        }

        internal bool SetCustomColor(Color color)
        {
            // The color and its alpha are applied in separate calls. Returning true follows the
            // bool signature that the observer callbacks use.
            SetColor(color, false);
            SetAlpha(color.a);

            return true;
        }

        internal override void OnPostAwake()
        {

        }

        internal override void OnPostStart()
        {
        }

        /// <summary>
        /// The clip runs once, then the component disables itself so the clip does not repeat every
        /// frame.
        /// </summary>
        internal override void OnLateUpdate()
        {
            ExecuteClip();
            enabled = false;
        }

        private bool SetActiveSelf(bool isActive)
        {
            IsActive = isActive;
            return true;
        }

        public bool ChangeImage(ImageCompositor imageCompositor)
        {
            UIRenderer.ChangeImageCompositor(imageCompositor);
            RequestClip();

            // With recursive alpha and an owner, the owner's current alpha is applied again after
            // the image changes.
            if (m_isAlphaRecursive && m_owner != null)
                SetAlpha(m_owner.UIRenderer.Color.a);

            return true;
        }
    }
}
