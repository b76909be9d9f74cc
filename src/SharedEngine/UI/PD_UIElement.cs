/*
 * Base component for a tree of UI elements, each holding a rect, a color, image quads and explicit
 * parent and child links. Setters change state, OR flags into m_updateRequest and enable the
 * component. LateUpdate then clips, pushes color, vertex and UV data to the mesh, and disables
 * itself again unless IsUpdate says otherwise. Clipping is requested on the parent, and the
 * topmost flagged ancestor clips its whole subtree in one pass. Touch messages go to
 * OnProcessMessage, which handles sounds, scrolling and fling; unless the message is consumed, it
 * then bubbles up the parent chain.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Shared.Data;
using Shared.UnityDebug;
using SharedEngine.Game;

namespace SharedEngine.UI
{
    [AddComponentMenu("")]
    [RequireComponent(typeof(PD_UIStateManager))]
    public abstract class PD_UIElement : MonoBehaviour
    {
        // Data members
        public string m_imageName;

        public PD_ImageBase CurrentImage { get { return m_currentImage; } }

        public bool IsAlphaOnly
        {
            get { return m_isAlphaOnly; }
            set { m_isAlphaOnly = value; }
        }

        public UIRect Rect { get { return m_rect; } }
        public UIRect ClippedRect { get { return m_clippedRect; } }


        /// <summary>
        /// Unclipped layout rect; m_clippedRect holds the part left after clipping against
        /// ancestors.
        /// </summary>
        public UIRect m_rect = new UIRect();
        public Color m_color = Color.black;

        private UIRect m_clippedRect = new UIRect();

        private PD_ImageBase m_currentImage;

        /// <summary>
        /// Color actually sent to the quads: m_color with its alpha multiplied by the parent's
        /// accumulated alpha.
        /// </summary>
        private Color m_appliedColor = Color.black;

        private PD_ImageQuads m_imageQuads = new PD_ImageQuads();

        /// <summary>
        /// Own alpha times every ancestor's alpha; e.g. a parent at 0.5 and own alpha 0.8 give 0.4.
        /// </summary>
        private float m_accumAlpha = 1.0f;
        private bool m_isAlphaOnly = false;

        /// <summary>
        /// Z step given to children through m_childPos, so each nesting level sits 0.1 further
        /// along negative z than its parent.
        /// </summary>
        public const float LayerUnit = -0.1f;
        /// <summary>
        /// Evaluates to 1 &lt;&lt; 8 = 256; the later declaration of GUILayer is fine because both
        /// are constants.
        /// </summary>
        public const int GUILayerMask = 1 << PD_UIElement.GUILayer;
        public const int GUILayer = 8;

        const float MaxVelocity = 60.0f;

        MeshFilter m_meshFilter;
        MeshRenderer m_meshRenderer;

        /// <summary>
        /// Fetched on first access through EnsureHasComponent and hidden in the inspector.
        /// </summary>
        public MeshRenderer MeshRenderer
        {
            get
            {
                if (null == m_meshRenderer)
                {
                    m_meshRenderer = gameObject.EnsureHasComponent<MeshRenderer>();
                    m_meshRenderer.hideFlags = HideFlags.HideInInspector;
                }

                return m_meshRenderer;
            }
        }

        public MeshFilter MeshFilter
        {
            get
            {
                // The first access assigns a fresh Mesh to sharedMesh, replacing any mesh already
                // on the filter.
                if (null == m_meshFilter)
                {
                    m_meshFilter = gameObject.EnsureHasComponent<MeshFilter>();
                    m_meshFilter.sharedMesh = new Mesh();
                    m_meshFilter.hideFlags = HideFlags.HideInInspector;
                }

                return m_meshFilter;

            }
        }

        public PD_UIElement m_parent;

        /// <summary>
        /// Order matters: FindChild returns the first match in this order, and ResetHierarchy
        /// re-sorts it.
        /// </summary>
        public List<PD_UIElement> m_children = new List<PD_UIElement>();

        // ScrollType
        public PD_ScrollType m_scrollType;
        protected PD_Scrollable m_scrollable;

        // Data Binder
        protected DataBinder m_dataBinder;

        // State Manager
        private PD_UIStateManager m_stateManager;

        // PD_Callback
        private PD_MessageCallback m_messageCallback;

        //SFX
        public string m_downSfx = "";
        public string m_upSfx = "";

        // Inner Data Members
        private Vector3 m_offset = Vector3.zero;
        private Vector3 m_pos = Vector3.zero;
        /// <summary>
        /// Local position given to the next child added by AddChild; SetChildPosDelta shifts it
        /// along with every existing child.
        /// </summary>
        private Vector3 m_childPos = new Vector3(0.0f, 0.0f, LayerUnit);

        /// <summary>
        /// Returns 1 for a root, so the root's own alpha is the start of the product.
        /// </summary>
        public float ParentAccumAlpha
        {
            get
            {
                if (null == m_parent)
                {
                    return 1.0f;
                }

                return m_parent.m_accumAlpha;
            }
        }

        //Fling Event
        private float m_lastMoveTime;
        /// <summary>
        /// Recent drag deltas for fling. Pressed dequeues once the count passes 5 and then
        /// enqueues, so at most 6 are kept.
        /// </summary>
        private Queue<Vector3> m_deltaQueue = new Queue<Vector3>();

        // UIUpdateInfo
        PD_UpdateRequest m_updateRequest;

        private PD_TouchableUI m_touchable;

        abstract internal void ReleaseDataBinder();

        abstract internal void OnPostAwake();
        abstract internal void OnPostStart();

        #region Start     <Unity Event Function Wrapper>

        /// <summary>
        /// Starts disabled so LateUpdate runs only after something requests work. The editor-set
        /// local position is cached so later SetPos and SetOffset calls combine with it.
        /// </summary>
        public void Awake()
        {
            enabled = false;
            m_pos = transform.localPosition;

            m_touchable = GetComponent<PD_TouchableUI>();

            OnPostAwake();
        }

        public void Start()
        {
            OnPostStart();
        }

        /// <summary>
        /// Clipping runs before the render update, so quads clipped this frame are what gets
        /// uploaded.
        /// </summary>
        public void LateUpdate()
        {
            ExecuteClip();

            if (m_updateRequest != PD_UpdateRequest.No)
            {
                if ((m_updateRequest & PD_UpdateRequest.Color) != 0)
                {
                    m_appliedColor.r = m_color.r;
                    m_appliedColor.g = m_color.g;
                    m_appliedColor.b = m_color.b;
                    m_appliedColor.a = m_color.a * ParentAccumAlpha;
                    m_imageQuads.SetColor(m_appliedColor, m_isAlphaOnly);
                }

                m_imageQuads.UpdateRenderInfo(m_updateRequest, MeshRenderer, MeshFilter);
                m_updateRequest = PD_UpdateRequest.No;
            }

            // Subclasses returning true from IsUpdate stay enabled every frame; the rest sleep
            // until the next request.
            enabled = IsUpdate;
        }

        #endregion        <Unity Event Function Wrapper>
        #region     Get, Set

        public bool IsRoot()
        {
            if (null != m_parent)
            {
                return false;
            }

            return true;
        }

        public PD_UIElement Root
        {
            get
            {
                if (null != m_parent)
                {
                    return m_parent.Root;
                }

                return this;
            }
        }

        /// <summary>
        /// Zero for a root, whose own transform is not treated as an offset. ClipChild only calls
        /// this on children, which have a parent.
        /// </summary>
        public Vector3 LocalPosition
        {
            get
            {
                if (null != m_parent)
                {
                    return transform.localPosition;
                }

                return Vector3.zero;

            }
        }

        public int ChildrenCount { get { return m_children.Count; } }

        public PD_UIElement Parent { get { return m_parent; } set { m_parent = value; } }

        public PD_MessageCallback MessageCallback { set { m_messageCallback = value; } }

        /// <summary>
        /// World position plus the rect centre; e.g. a rect at (10,20) sized 100x40 adds (60,40,0).
        /// </summary>
        public Vector3 HotSpot
        {
            get
            {
                Vector3 position = transform.position;
                Vector3 hotSpot = new Vector3(m_rect.Width/2 + m_rect.x, m_rect.Height/2 + m_rect.y, 0);

                return position + hotSpot;
            }
        }

        public Vector3 ChildPos
        {
            get
            {
                return m_childPos;
            }
        }

        public virtual DataBinder DataBinder
        {
            get { return m_dataBinder; }
            set { m_dataBinder = value; }
        }

        public PD_UIStateManager StateManager
        {
            get
            {
                if (null == m_stateManager)
                {
                    m_stateManager = GetComponent<PD_UIStateManager>();
                }

                return m_stateManager;
            }
        }


        public PD_Scrollable Scrollable
        {
            get
            {
                if (null == m_scrollable)
                {
                    m_scrollable = GetComponent<PD_Scrollable>();
                }

                return m_scrollable;
            }
        }

        /// <summary>
        /// Returns false for a null image or when building render info throws. Only vertex and UV
        /// updates are requested, and the image is laid out against the clipped rect.
        /// </summary>
        public bool SetImage(PD_ImageBase image)
        {
            if (null == image)
            {
                return false;
            }

            try
            {
                enabled = true;
                m_currentImage = image;
                m_currentImage.GetRenderInfo(m_imageQuads, this);
                m_currentImage.SetRect(m_clippedRect, m_imageQuads, this);
                m_updateRequest |= PD_UpdateRequest.Vertex | PD_UpdateRequest.UV;
            }
            catch (Exception ex)
            {
                Debug.Log("UIGenerate Exception Name : " + name + " Message : " + ex.Message);
                return false;
            }

            return true;
        }

        public void SetGrayScale(bool isGray)
        {
            if (null != MeshRenderer.sharedMaterial)
            {
                MeshRenderer.material.SetFloat("_GrayScale", isGray ? 1f : 0f);
            }

            for (int i = 0; i < m_children.Count; ++i)
            {
                PD_UIElement child = m_children[i];
                child.SetGrayScale(isGray);
            }
        }

        /// <summary>
        /// "empty" selects the empty image, and a null or empty name gives no image. A lookup miss
        /// or no image falls back to PD_ImageBase.Error with a log line, so false comes only from
        /// an exception.
        /// </summary>
        internal bool SetImage(string imageName)
        {
            if (!String.IsNullOrEmpty(imageName))
            {
                m_currentImage = ("empty" == imageName) ? PD_ImageBase.EmptyImage : AssetManager.Image.Retrieve(imageName);
            }
            else
            {
                m_currentImage = null;
            }

            if (null == m_currentImage)
            {
                m_currentImage = PD_ImageBase.Error;
                Log.Info(String.Format("UIName : {0} SetImage(imageName) {1}를 찾을수 없는데...", name, imageName));
            }

                try
                {
                    enabled = true;
                    m_currentImage.GetRenderInfo(m_imageQuads, this);
                    m_currentImage.SetRect(m_clippedRect, m_imageQuads, this);
                    m_updateRequest |= PD_UpdateRequest.All;
                }
                catch (Exception ex)
                {
                    Debug.Log("UIGenerate Exception Name : " + name + " Message : " + ex.Message);
                    return false;
                }

                return true;
        }

        /// <summary>
        /// Changes only r, g and b; alpha goes through SetAlpha. It does nothing on alpha-only
        /// elements or when the rgb values already match.
        /// </summary>
        internal void SetColor(Color color)
        {
            if (m_isAlphaOnly) return;

            if (m_color.r == color.r && m_color.g == color.g && m_color.b == color.b)
            {
                return;
            }

            m_color.r = color.r;
            m_color.g = color.g;
            m_color.b = color.b;

            enabled = true;
            m_updateRequest |= PD_UpdateRequest.Color;
        }

        /// <summary>
        /// The parent's accumulated alpha is updated before the loop so children multiply by the
        /// new value. Example: root at alpha 1 calls SetAlpha(0.5), so the root's accum becomes
        /// 0.5, and each child's alpha becomes 0.5 with accum 0.5 × 0.5 = 0.25.
        /// </summary>
        internal void SetAlpha(float alpha)
        {
            if (m_color.a == alpha)
            {
                return;
            }

            m_color.a = alpha;
            m_accumAlpha = ParentAccumAlpha * m_color.a;

            m_children.ForEach(rhs => rhs.SetAlpha(alpha));

            enabled = true;
            m_updateRequest |= PD_UpdateRequest.Color;
        }

        /// <summary>
        /// Does nothing until an image exists. Only a root requests vertex and UV updates here;
        /// other elements depend on the clip pass that RequestClip schedules on their parent.
        /// </summary>
        internal void SetRect(UIRect rect)
        {
            if (null == m_currentImage) return;

            m_rect.CopyRect(rect);

            m_clippedRect.CopyRect(rect);
            m_currentImage.SetRect(m_rect, m_imageQuads, this);

            Sort();
            RequestClip();

            if (IsRoot())
            {
                enabled = true;
                m_updateRequest |= PD_UpdateRequest.Vertex | PD_UpdateRequest.UV;
            }
        }

        /// <summary>
        /// Changes only m_rect; the image layout is not rebuilt here.
        /// </summary>
        internal void SetWidth(float width)
        {
            m_rect.Width = width;
            Sort();
            RequestClip();
        }

        internal void SetHeight(float height)
        {
            m_rect.Height = height;
            Sort();
            RequestClip();
        }

        /// <summary>
        /// Needs a PD_Scrollable component; the scroll type zeroes the locked axis before the delta
        /// is forwarded.
        /// </summary>
        internal void Scroll(Vector3 deltaPos, ForceType forceType)
        {
            if (null == Scrollable) return;

            switch (m_scrollType)
            {
                case PD_ScrollType.Vertical:
                    deltaPos.x = 0;
                    break;
                case PD_ScrollType.Horizontal:
                    deltaPos.y = 0;
                    break;
            }

            Scrollable.Scroll(deltaPos, forceType);
        }

        /// <summary>
        /// The final local position is always m_offset + m_pos, with the current z kept.
        /// </summary>
        internal void SetPos(Vector3 pos)
        {
            m_pos = pos;
            SetLocalPos(m_offset + m_pos);
        }

        internal void SetPosDelta(Vector3 delta)
        {
            m_pos += delta;
            SetLocalPos(m_offset + m_pos);
        }

        internal void SetOffset(Vector3 offset)
        {
            m_offset = offset;
            SetLocalPos(m_offset + m_pos);
        }

        /// <summary>
        /// Clears the offset without moving the element; the change shows on the next SetPos,
        /// SetPosDelta or SetOffset.
        /// </summary>
        internal void ResetOffset()
        {
            m_offset = Vector3.zero;
        }

        /// <summary>
        /// Keeps the existing z so the layer depth given through m_childPos is not overwritten by
        /// 2D layout.
        /// </summary>
        private void SetLocalPos(Vector3 pos)
        {
            pos.z = transform.localPosition.z;
            transform.localPosition = pos; 
            RequestClip();
        }

        internal void ResetChildPos()
        {
            m_childPos = new Vector3(0.0f, 0.0f, LayerUnit);
        }

        internal void CalcLimitRect()
        {
            if (null == Scrollable) return;

            Scrollable.CalculateLimitRect();
        }

        internal void SetChildPosDelta(Vector3 delta)
        {
            m_childPos += delta;

            m_children.ForEach(rhs => rhs.SetPosDelta(delta));
        }
        
        #endregion  <Get Set>
        #region     Protected

        /// <summary>
        /// Override with true to keep LateUpdate running every frame.
        /// </summary>
        protected virtual bool IsUpdate { get { return false; } }
        virtual internal void Sort()
        {
        }
        
        virtual internal void OnEnableUI()
        {
            m_children.ForEach(rhs => rhs.OnEnableUI());
        }

        /// <summary>
        /// Down stops any fling by scrolling with zero velocity. Up launches a fling only if the
        /// last move was within 0.05 s. The fling velocity is the average of the queued deltas,
        /// with x and y clamped to ±60. Example: deltas (10,0), (20,0), (90,0) average to (40,0),
        /// while three deltas of (100,0) clamp to (60,0). The message callback is then invoked for
        /// every message type.
        /// </summary>
        virtual internal void OnProcessMessage(PD_UIMessage message)
        {
            switch (message.Type)
            {
                case PD_UIMessageType.Down:       //Mouse Down Message
                    if (!string.IsNullOrEmpty(m_downSfx))
                    {
                        SoundPlayer.Instance.Play(m_downSfx);
                    }

                    m_deltaQueue.Clear();
                    Scroll(Vector3.zero, ForceType.Velocity);
                    break;
                case PD_UIMessageType.Pressed:    //Mouse Move Message
                    m_lastMoveTime = Time.realtimeSinceStartup;
                    if (m_deltaQueue.Count > 5)
                    {
                        m_deltaQueue.Dequeue();
                    }
                    m_deltaQueue.Enqueue(message.TouchInfo.DeltaPos);
                    Scroll(message.TouchInfo.DeltaPos, ForceType.Position);
                    break;
                case PD_UIMessageType.Up:         //Mouse Up Message
                    if (!string.IsNullOrEmpty(m_upSfx))
                    {
                        SoundPlayer.Instance.Play(m_upSfx);
                    }

                    if (0 != m_deltaQueue.Count && Time.realtimeSinceStartup - m_lastMoveTime <= 0.05f)
                    {
                        Vector3[] array = m_deltaQueue.ToArray();
                        m_deltaQueue.Clear();

                        Vector3 delta = Vector3.zero;
                        for( int i = 0; i < array.Length; ++i)
                        {
                            delta.x += array[i].x;
                            delta.y += array[i].y;
                            delta.z += array[i].z;
                        }

                        delta.x = Mathf.Clamp(delta.x / array.Length, -60.0f, 60.0f);
                        delta.y = Mathf.Clamp(delta.y / array.Length, -60.0f, 60.0f);
                        delta.z = delta.z / array.Length;

                        Scroll(delta, ForceType.Velocity);
                    }
                    break;
            }

            if (m_messageCallback != null)
            {
                m_messageCallback(message);
            }
        }

        /// <summary>
        /// Resets the clipped rect to the full rect and computes the accumulated alpha before the
        /// image and the children are built, so each child reads its parent's finished alpha.
        /// Sorting and the clip request come last, after the whole subtree exists.
        /// </summary>
        internal virtual void Generate(bool isRecursive = true)
        {
            m_clippedRect.CopyRect(m_rect);
            SetColor(m_color);
            m_accumAlpha = ParentAccumAlpha * m_color.a;
            SetImage(m_imageName);
            m_imageQuads.Clip(m_clippedRect);
            m_updateRequest = PD_UpdateRequest.All;

            if (isRecursive)
            {
                foreach (PD_UIElement child in m_children)
                {
                    child.Generate(isRecursive);
                }
            }

            Sort();
            RequestClip();
        }

        #endregion  <Protected>
        #region     Public

        /// <summary>
        /// Flips the element to the left of or above the origin when it would overflow the
        /// development screen. Example: on a 1000-wide screen, origin x 900 with width 200 places
        /// it at x 700.
        /// </summary>
        public static void SetPosByValid(Vector3 origin, PD_UIElement uiElement)
        {
            float x = origin.x;
            if (x + uiElement.Rect.width > CalsaNexScreen.DevelopmentWidth)
            {
                x = origin.x - uiElement.Rect.width;
            }

            float y = origin.y;
            if (y + uiElement.Rect.height > CalsaNexScreen.DevelopmentHeight)
            {
                y = origin.y - uiElement.Rect.height;
            }

            uiElement.SetPos(new Vector3(x, y));
        }

        /// <summary>
        /// Depth-first search in child order. A child with the right name but the wrong type is
        /// searched into rather than returned.
        /// </summary>
        public T FindChild<T>(string name) where T : PD_UIElement
        {
            T findChild = null;

            foreach (PD_UIElement child in m_children)
            {
                if (child.name == name && child is T)
                {
                    findChild = child as T;
                }
                else
                {
                    findChild = child.FindChild<T>(name);
                }

                if (null != findChild)
                {
                    break;
                }
            }


            return findChild;
        }


        /// <summary>
        /// Descendants of a matching child are not searched. With isIncludeDeactive false, an
        /// inactive child's whole subtree is skipped. The list is re-sorted by name at every
        /// recursion level, including entries the caller already held.
        /// </summary>
        public void FindChildren<T>(string containsString, ref List<T> children, bool isIncludeDeactive = true) where T : PD_UIElement
        {
            foreach (PD_UIElement child in m_children)
            {
                if (isIncludeDeactive || child.IsActive)
                {
                    if (child.name.Contains(containsString) && child is T)
                    {
                        children.Add(child as T);
                    }
                    else
                    {
                        child.FindChildren<T>(containsString, ref children, isIncludeDeactive);
                    }
                }
            }

            children.Sort(ComponentCompare.CompareComponentByName);
        }

        public bool SetTransition(String name)
        {
            return StateManager.SetTransition(name);
        }

        #endregion  <Public>
        #region     Internal

        /// <summary>
        /// Adds this transform's local position and every ancestor's, including the root's, into
        /// position.
        /// </summary>
        internal void GetAccumLocalPos(ref Vector3 position)
        {
            position = position + transform.localPosition;

            if (null != m_parent)
            {
                m_parent.GetAccumLocalPos(ref position);
            }
        }

        /// <summary>
        /// True for any ancestor, not only the direct parent; an element is not its own child here.
        /// </summary>
        internal bool IsChildOfParent(PD_UIElement parent)
        {
            if (null == m_parent) return false;
            if (m_parent == parent) return true;

            return m_parent.IsChildOfParent(parent);
        }

        internal void GetUITransform(PD_UITransform uiTransform)
        {
            uiTransform.position = transform.localPosition;
            uiTransform.rotation = transform.localEulerAngles;
            uiTransform.scale = transform.localScale;

            uiTransform.color = m_color;

            uiTransform.rect = new UIRect(m_rect);
        }

        internal void ReleaseDataBinderRecursive()
        {
            ReleaseDataBinder();

            m_children.ForEach(rhs => rhs.ReleaseDataBinderRecursive());
        }

        /// <summary>
        /// Bubbles until consumed or the root is reached. CausedUI is set at each step to the
        /// element the message came from.
        /// </summary>
        internal void OnMessage(PD_UIMessage message)
        {
            OnProcessMessage(message);

            if (message.IsConsume)
            {
                return;
            }

            if (null != m_parent)
            {
                message.CausedUI = this;
                m_parent.OnMessage(message);
            }

        }

        /// <summary>
        /// A duplicate add is ignored. The child is placed at m_childPos with unit scale and
        /// generated with its whole subtree. Every PD_TouchableUI found under it is then marked
        /// ChildUI.
        /// </summary>
        internal void AddChild(PD_UIElement child)
        {
            if (m_children.Contains(child))
            {
                return;
            }

            m_children.Add(child);

            child.Parent = this;
            child.transform.parent = transform;
            child.transform.localPosition = m_childPos;
            child.transform.localScale = Vector3.one;
            child.Generate();

            var uiElements = child.GetComponentsInChildren<PD_TouchableUI>();
            foreach (var e in uiElements)
            {
                e.Type = Input.TouchableType.ChildUI;
            }
        }

        /// <summary>
        /// An existing child is only moved in the list, idx clamped after its removal; new
        /// children are clamped and placed at zero instead of m_childPos.
        /// </summary>
        internal void InsertChild(int idx, PD_UIElement child)
        {
            if (m_children.Contains(child))
            {
                m_children.Remove(child);
                // Count is taken after removal; e.g. moving one of 3 children to idx 5 clamps to
                // 2, the end of the list.
                m_children.Insert(Mathf.Clamp(idx, 0, m_children.Count), child);
            }
            else
            {
                idx = Mathf.Clamp(idx, 0, m_children.Count);
                m_children.Insert(idx, child);

                child.Parent = this;
                child.transform.parent = transform;
                child.transform.localPosition = Vector3.zero;
                child.transform.localScale = Vector3.one;
                child.Generate();

                var uiElements = child.GetComponentsInChildren<PD_TouchableUI>();
                foreach (var e in uiElements)
                {
                    e.Type = Input.TouchableType.ChildUI;
                }
            }
        }

        /// <summary>
        /// Only unlinks it from the list; the child's Parent and transform parent are left as they
        /// were.
        /// </summary>
        internal void RemoveChild(PD_UIElement child)
        {
            if (!m_children.Contains(child))
            {
                return;
            }

            m_children.Remove(child);
        }

        /// <summary>
        /// Rebuilds the child list from direct transform children that carry a PD_UIElement and
        /// strips PD_UIRoot from them. Only a root gets a PD_UIRoot of its own. The children's own
        /// child lists are not rebuilt.
        /// </summary>
        public void ResetHierarchy()
        {
            m_children.Clear();

            for (int i = 0; i < transform.childCount; ++i )
            {
                PD_UIElement child = transform.GetChild(i).GetComponent<PD_UIElement>();

                if (null == child)
                {
                    continue;
                }

                PD_UIRoot root = child.GetComponent<PD_UIRoot>();
                if (null != root)
                {
                    DestroyImmediate(root);
                }

                child.Parent = this;
                m_children.Add(child);
            }

            m_children.Sort(new DistanceSorter<PD_UIElement>());

            if (IsRoot())
            {
                PD_UIRoot root = gameObject.GetComponent<PD_UIRoot>();
                if (null == root)
                {
                    gameObject.AddComponent<PD_UIRoot>();
                }
            }
        }

        #endregion  <Internal>
        #region     Private

        /// <summary>
        /// True when any ancestor is flagged; that ancestor's ClipChild will cover this element, so
        /// this one waits.
        /// </summary>
        private bool IsHaveToClipParent()
        {
            if (null == m_parent)
            {
                return false;
            }

            if (m_parent.IsHaveToClip)
            {
                return true;
            }

            return m_parent.IsHaveToClipParent();
        }

        internal void ResetState()
        {
            StateManager.ResetState();

            foreach (PD_UIElement e in m_children)
            {
                e.ResetState();
            }
        }

        /// <summary>
        /// An element is clipped by its parent against the parent's clipped rect, so the flag goes
        /// on the parent; a root clips its own children.
        /// </summary>
        internal void RequestClip()
        {
            if (null != m_parent)
            {
                m_parent.IsHaveToClip = true;
                m_parent.enabled = true;
            }
            else
            {
                RequestClipSelf();
            }
        }

        internal void RequestClipSelf()
        {
            IsHaveToClip = true;
            enabled = true;
        }

        internal void ExecuteClip()
        {
            if (false == IsHaveToClip || IsHaveToClipParent())
            {
                return;
            }

            ClipChild();
        }

        internal void Hit()
        {
            if (HitCallback != null)
            {
                HitCallback(this);
            }
        }

        internal void ClearImageQuads()
        {
            if (m_imageQuads != null)
            {
                m_imageQuads.Clear();
            }

            foreach (var child in m_children)
            {
                child.ClearImageQuads();
            }
        }

        /// <summary>
        /// The flag is cleared first. For each child, the parent's clipped rect is shifted into the
        /// child's coordinates, clipped against, and shifted back; e.g. a child at (30,40) sees it
        /// moved by (-30,-40). Recursing then clears the child's own flag as well.
        /// </summary>
        private void ClipChild()
        {
            IsHaveToClip = false;

            foreach (PD_UIElement child in m_children)
            {
                Vector2 childPos = child.LocalPosition;

                m_clippedRect.Translate(-childPos.x, -childPos.y);
                child.ClipSelf(m_clippedRect);
                m_clippedRect.Translate(childPos.x, childPos.y);

                child.ClipChild();
            }
        }

        /// <summary>
        /// Nothing happens while the clipped size is unchanged, and a zero width or height hides
        /// the renderer. Otherwise the quads are re-clipped and uploaded at once, and the vertex
        /// and UV bits are cleared so LateUpdate does not rebuild them again.
        /// </summary>
        private void ClipSelf(UIRect rectToClip)
        {
            float originalWidth = m_clippedRect.Width;
            float originalHeight = m_clippedRect.Height;
            m_rect.Clip(rectToClip, m_clippedRect);


            if (originalHeight == m_clippedRect.height && originalWidth == m_clippedRect.width)
            {
                return;
            }

            if (0f == m_clippedRect.width || 0f == m_clippedRect.height)
            {
                MeshRenderer.enabled = false;
                return;
            }

            MeshRenderer.enabled = true;

            Debug.Log("ClipSelf : " + name);

            m_imageQuads.Clip(m_clippedRect);
            m_imageQuads.UpdateRenderInfo(PD_UpdateRequest.Vertex | PD_UpdateRequest.UV, MeshRenderer, MeshFilter);
            m_updateRequest &= ~(PD_UpdateRequest.Vertex | PD_UpdateRequest.UV);
        }

        #endregion  <Private>
        #region Inner Data Member
        
        internal List<PD_UIElement> Children {get {return m_children;}}
        

        //Input & Main Logic.
        private bool m_isEnable = true;
        private bool m_isActive = true;

        #endregion Inner Data Member
        #region Public Function

        /// <summary>
        /// The getter reports only whether a PD_TouchableUI was found in Awake, not whether it is
        /// enabled; the setter is ignored without one.
        /// </summary>
        public bool IsTouchable
        {
            get
            {
                if (null != m_touchable)
                    return true;
                else
                    return false;
            }
            set
            {
                if (null == m_touchable)
                    return;
                
                m_touchable.IsEnable = value;
            }
        }

        public PD_TouchableUI Touchable
        {
            get
            {
                return m_touchable;
            }
        }

        /// <summary>
        /// Also toggles the GameObject; FindChildren filters on this flag.
        /// </summary>
        public bool IsActive
        {
            get { return m_isActive; }
            set
            {
                m_isActive = value;
                gameObject.SetActive(m_isActive);
            }
        }

        public bool IsEnable
        {
            get
            {
                return m_isEnable;
            }

            set
            {
                if( m_isEnable == value )
                    return;

                m_isEnable = value;
            }
        }

        #endregion Public Function

        /// <summary>
        /// Set by RequestClip on the parent and cleared by ClipChild; ExecuteClip acts on it only
        /// when no ancestor is also flagged.
        /// </summary>
        public bool IsHaveToClip { get; set; }

        /// <summary>
        /// Invoked by Hit with this element; only this assembly can read it back.
        /// </summary>
        public PD_HitCallback HitCallback { internal get; set; }
    }
}
