/*
 * Keeps open UI roots in a stack of layers. When a new layer is pushed, the layers below it are
 * disabled, so only the top one stays active. Adding, removing, inserting and closing all change
 * the stack and then call ResetZ, which walks every layer from bottom to top and spaces the roots
 * along local z so that later ones sit in front. Focus and restore calls on the roots follow these
 * changes.
 */
using Shared;
using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.UI
{
    // Layer --- Root UI(X)
    //  |-------- Root UI(O)
    //  |-------- Root UI(X)
    //  |-------- Root UI(X)
    // Layer --- Root UI(O)
    //  |-------- Root UI(O)
    //  |-------- Root UI(O)
    // Layer --- Root UI(X)
    //  |-------- Root UI(O)
    // Layer --- Root UI(X)
    //  |-------- Root UI(X)
    //  |-------- Root UI(O)
    internal sealed class PD_UILayerManager
    {
        //------------------------------------------------------------------------------------
        private const float ZInterval = 20.0f;

        //------------------------------------------------------------------------------------
        private class UILayer
        {
            /// <summary>
            /// Roots of one layer in insertion order; a root appears at most once per layer.
            /// </summary>
            private List<PD_UIRoot> m_uiRoots = new List<PD_UIRoot>();

            public int UICount { get { return m_uiRoots.Count; } }
            public PD_UIRoot[] RootUIs { get { return m_uiRoots.ToArray(); } }

            /// <summary>
            /// Every root is enabled before any of them receives focus.
            /// </summary>
            public void Enable()
            {
                m_uiRoots.ForEach(rhs => rhs.IsEnable = true);
                m_uiRoots.ForEach(rhs => rhs.OnFocus());
            }

            public void Disable()
            {
                m_uiRoots.ForEach(rhs => rhs.IsEnable = false);
                m_uiRoots.ForEach(rhs => rhs.OnLostFocus());
            }

            public void Add(PD_UIRoot uiRoot)
            {
                if(m_uiRoots.Contains(uiRoot)) return;
                m_uiRoots.Add(uiRoot);
            }

            public void Remove(PD_UIRoot uiElement)
            {
                m_uiRoots.Remove(uiElement);
            }

            public PD_UIRoot Find(string name)
            {
                return m_uiRoots.Find((rhs) => { return name == rhs.name; });
            }

            public bool IsContains(PD_UIRoot uiRoot)
            {
                return m_uiRoots.Contains(uiRoot);
            }

            public void ResetZ()
            {
                foreach(PD_UIRoot uiRoot in m_uiRoots)
                {
                    Vector3 position = uiRoot.transform.localPosition;
                    // Uses the shared running count: with three roots in total, they get z values
                    // of 0, -20 and -40 in layer order.
                    position.z = -(s_uiCount * ZInterval);
                    uiRoot.transform.localPosition = position;

                    s_uiCount++;
                }
            }
        }

        //------------------------------------------------------------------------------------
        private List<UILayer> m_layerList = new List<UILayer>();
        /// <summary>
        /// Static, so it is shared across all managers; ResetZ sets it to zero before each pass.
        /// </summary>
        private static int s_uiCount;

        //------------------------------------------------------------------------------------
        internal int LayerCount { get { return m_layerList.Count; } }
        private int LastLayerIndex { get { return m_layerList.Count - 1; } }
        private UILayer LastLayer
        {
            get
            {
                if(m_layerList.Count == 0) return null;
                return m_layerList[m_layerList.Count - 1];
            }
        }

        //------------------------------------------------------------------------------------
        internal PD_UIRoot[] CloseAllLayer()
        {
            List<PD_UIRoot> uiRoots = new List<PD_UIRoot>();
            foreach(UILayer layer in m_layerList)
            {
                uiRoots.AddRange(layer.RootUIs);
            }

            // Roots lose focus and the stack is emptied, but they are not restored; the caller
            // receives them.
            uiRoots.ForEach(rhs => rhs.OnLostFocus());

            m_layerList.Clear();
            return uiRoots.ToArray();
        }

        internal void AddUI(PD_UIRoot uiRoot, bool isNewLayer)
        {
            if(!isNewLayer)
            {
                // Joining the top layer leaves the lower layers as they are; an empty stack first
                // gets one layer.
                EnsureTopLayer();
                LastLayer.Add(uiRoot);
            }
            else
            {
                // Pushing a new layer disables and unfocuses the roots of the current top.
                if(LastLayer != null) LastLayer.Disable();
                UILayer newLayer = new UILayer();
                newLayer.Add(uiRoot);
                m_layerList.Add(newLayer);
            }

            uiRoot.OnFocus();
            ResetZ();
        }

        internal void RemoveUI(string name)
        {
            PD_UIRoot uiRoot = null;
            foreach(UILayer layer in m_layerList)
            {
                uiRoot = layer.Find(name);
                if(null != uiRoot)
                {
                    layer.Remove(uiRoot);
                    uiRoot.OnLostFocus();
                    break;
                }
            }

            // Any layer left empty is dropped, not only the top. If one was dropped, the top layer
            // is enabled again.
            int removedCount = m_layerList.RemoveAll((UILayer rhs) => { return rhs.UICount == 0; });

            if(removedCount != 0 && m_layerList.Count != 0) LastLayer.Enable();

            // The check fails when no layer held the name; in that case nothing is restored and z
            // is not recomputed.
            Shared.UnityDebug.Log.Error(null != uiRoot, string.Format("(UIManager.CloseUI) Name {0}에 해당하는 UI가 없는데 닫을려고 했어.", name));

            if(null != uiRoot)
            {
                uiRoot.RequestToRestore();
                ResetZ();
            }
        }

        internal void InsertUI(int layerIndex, PD_UIRoot uiRoot)
        {
            // Clamping uses the count before insertion, so the new layer can never go above the
            // current top. With three layers, index 10 becomes 2, which places the new layer just
            // under the top.
            layerIndex = Mathf.Clamp(layerIndex, 0, Mathf.Max(0, LastLayerIndex));
            UILayer insertedLayer = new UILayer();
            insertedLayer.Add(uiRoot);
            m_layerList.Insert(layerIndex, insertedLayer);

            // With more than one layer, the inserted root sits below the top and is disabled; it
            // gets no focus call.
            if(LayerCount > 1)
            {
                uiRoot.IsEnable = false;
            }

            ResetZ();
        }

        internal void CloseLastLayer()
        {
            if(LayerCount == 0) return;

            PD_UIRoot[] closedUIRoots = m_layerList[LastLayerIndex].RootUIs;
            {
                // Focus is dropped before the layer is removed and the one beneath is enabled; the
                // restore calls come after.
                foreach(PD_UIRoot uiRoot in closedUIRoots) uiRoot.OnLostFocus();
            }
            m_layerList.RemoveAt(LastLayerIndex);
            if(LastLayer != null) LastLayer.Enable();
            {
                foreach(PD_UIRoot uiRoot in closedUIRoots)
                {
                    uiRoot.RequestToRestore();
                    ResetZ();
                }
            }
        }

        internal PD_UIRoot Find(string name)
        {
            // Searches from bottom to top and returns the first match.
            foreach(UILayer layer in m_layerList)
            {
                PD_UIRoot uiRoot = layer.Find(name);
                if(null != uiRoot) return uiRoot;
            }

            return null;
        }

        internal void ResetZ()
        {
            s_uiCount = 0;
            m_layerList.ForEach((rhs) => rhs.ResetZ());
        }

        //------------------------------------------------------------------------------------
        private void EnsureTopLayer()
        {
            if(m_layerList.Count == 0) m_layerList.Add(new UILayer());
        }
    }
}
