/*
 * Orders UI elements by ascending world z position: a first argument at z 1 against z 3 returns
 * -1, and equal z returns 0.
 */
using UnityEngine;
using Shared.Data;

namespace SharedEngine.UI
{
    public class UIElementSorter : System.Collections.Generic.IComparer<UIElement>
    {
        public int Compare(UIElement rhs, UIElement lhs)
        {
            if(rhs.transform.position.z < lhs.transform.position.z)                    
                return -1;
            if(rhs.transform.position.z > lhs.transform.position.z)                    
                return 1;

            return 0;
        }
    }
}
