using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.UI
{
    /// <summary>
    /// 원래는 Stratety Pattern으로 만들어져 있지만 ImageEmpty Strategy는,
    /// 완전히 공백 컴포지터로 아무런 image element도 생성해 내지 않는 strategy이다.
    /// </summary>
    public sealed class ImageEmpty : ImageCompositor
    {
        public override void Initialize(params object[] parameters)
        {

        }
        
        /// <summary>
        /// 아무의미 없다.
        /// </summary>        
        public override void CreateImageElements(ref Transform parent, ref List<ImageElement> imageElements, UIRenderer uiRenderer = null)
        {
            // Returns every existing element to the cache before clearing, so this compositor
            // always ends with an empty list.
            foreach (ImageElement image_element in imageElements)
            {
                image_element.Restore();
            }

            imageElements.Clear();
        }
        
        /// <summary>
        /// 아무의미 없다.
        /// </summary>
        public override void SetRect(ref UIRect rect, ref List<ImageElement> imageElements, UIRenderer uiRenderer = null)
        {
        }
    }
}
