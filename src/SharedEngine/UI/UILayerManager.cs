/*
 * Keeps UI roots in a stack of layers whose last layer is the top: that layer is the one kept
 * enabled and focused, and layers below are disabled when a new layer is pushed. AddUI,
 * InsertNewLayer, RemoveUI and the close methods change the stack and send OnFocus or OnLostFocus
 * to the roots they affect. Removing a UI also drops any layers left empty and re-enables the new
 * top.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SharedEngine.UI
{
    internal sealed class UILayerManager
    {
        private List<UILayer> m_layerList = new List<UILayer>();
        private const int InvalidLayerIndex = -1;

        private int LastLayerIndex { get { return m_layerList.Count - 1; } }
        /// <summary>
        /// Indexing an empty list throws ArgumentOutOfRangeException, so LastLayer and IsTopLayer
        /// need at least one layer.
        /// </summary>
        private UILayer LastLayer { get { return m_layerList[m_layerList.Count - 1]; } }
        internal int LayerCount { get { return m_layerList.Count; } }

        private void EnsureTopLayer()
        {
            if (m_layerList.Count == 0)
            {
                m_layerList.Add(new UILayer());
            }
        }

        // 레이어 없어지고 UI는 다 제거됨.
        internal UIRoot[] CloseAllLayer()
        {
            // Roots are gathered from every layer, bottom first, and lose focus before the list is
            // cleared; the caller receives them all.
            var layerUIList = new List<UIRoot>();

            foreach (UILayer it in m_layerList)
            {
                layerUIList.AddRange(it.RootUIs);
            }
            
            layerUIList.ForEach(rhs => rhs.OnLostFocus());
            
            m_layerList.Clear();

            return layerUIList.ToArray();
        }

        internal void AddUI(UIRoot uiRoot, bool isNewLayer)
        {
            EnsureTopLayer();

            if (!isNewLayer)
            {
                LastLayer.Add(uiRoot);
            }
            else
            {
                // Pushing a layer disables and unfocuses the old top: with layers [A], adding B as
                // new gives [A off][B].
                LastLayer.Disable();

                var newLayer = new UILayer();
                m_layerList.Add(newLayer);
                newLayer.Add(uiRoot);
            }

            // OnFocus is sent on both paths, even for a root already in the layer, because Add
            // ignores duplicates but this call still runs.
            uiRoot.OnFocus();
        }

        internal UIRoot RemoveUI(string name)
        {
            UIRoot result = null;

            // 이름으로 UI를 레이어에서 찾는다.
            foreach (UILayer iterator in m_layerList)
            {
                // Only the first root with that name, searching from the bottom layer, is removed.
                result = iterator.Find(name);

                // 찾았다면
                if (null != result)
                {
                    iterator.Remove(result);
                    result.OnLostFocus();

                    break;
                }
            }

            // 비워진 UI 레이어를 제거
            int removeCount = m_layerList.RemoveAll(rhs => rhs.UICount == 0);
            // RemoveAll drops every empty layer, not just the one touched, so [A off][B] minus B
            // leaves [A], which is enabled and focused again; when no layer was emptied nothing is
            // re-enabled.
            if (removeCount != 0 && m_layerList.Count != 0)
            {
                LastLayer.Enable();
            }

            return result;
        }

        /// <summary>
        /// layerIndex 레벨의 레이어를 하나 만들어 투입.
        /// </summary>
        internal void InsertNewLayer(int layerIndex, UIRoot uiRoot)
        {
            // With one layer, the clamp to 0 inserts below it; with none, LastLayerIndex is -1 and
            // the upper bound is held at 0 so the clamp returns 0.
            layerIndex = Mathf.Clamp(layerIndex, 0, Mathf.Max(LastLayerIndex, 0));

            var newLayer = new UILayer();
            newLayer.Add(uiRoot);
            
            // With three layers an index of 5 clamps to 2, which inserts below the current top, so
            // the top layer keeps its place.
            m_layerList.Insert(layerIndex, newLayer);

            // When other layers are present the new root starts disabled and gets no OnFocus; if
            // the stack was empty it is left as it was.
            if (LayerCount > 1)
            {
                uiRoot.IsEnable = false;
            }
        }

        internal UIRoot[] CloseLastLayer()
        {
            // 레이어가 비어있을 경우 롤백안됨.
            if (InvalidLayerIndex == LastLayerIndex || LastLayerIndex == 0)
            {
                return null;
            }

            var popLayerIndex = LastLayerIndex;
            // RootUIs is a new array, so removing the layer does not affect the roots returned.
            UIRoot[] removedUIs = m_layerList[popLayerIndex].RootUIs;

            foreach (var it in removedUIs)
            {
                it.OnLostFocus();
            }

            m_layerList.RemoveAt(popLayerIndex);
            LastLayer.Enable();

            return removedUIs;
        }

        internal UIRoot Find(string name)
        {
            foreach (var it in m_layerList)
            {
                UIRoot result = it.Find(name);

                if (null != result)
                {
                    return result;
                }
            }

            return null;
        }

        internal void ReleaseDataBinder()
        {
            m_layerList.ForEach(rhs => rhs.ReleaseDataBinder());
        }

        public bool IsTopLayer(UIRoot rootUI)
        {
            return LastLayer.IsContains(rootUI);
        }

        private class UILayer
        {
            private List<UIRoot> m_uiRoots = new List<UIRoot>();
            public Int32 UICount { get { return m_uiRoots.Count; } }

            public UIRoot[] RootUIs { get { return m_uiRoots.ToArray(); } }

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

            public void Add(UIRoot uiRoot)
            {
                if (m_uiRoots.Contains(uiRoot))
                {
                    return;
                }

                m_uiRoots.Add(uiRoot);
            }

            public void Remove(UIRoot uiElement)
            {
                m_uiRoots.Remove(uiElement);
            }

            public UIRoot Find(string name)
            {
                var foundUI = m_uiRoots.Find(rhs => name == rhs.name);
                return foundUI;
            }

            public bool IsContains(UIRoot uiRoot)
            {
                return m_uiRoots.Contains(uiRoot);
            }

            public void ReleaseDataBinder()
            {
                m_uiRoots.ForEach(rhs => rhs.ReleaseDataBinder());
            }
        }
    }
}
