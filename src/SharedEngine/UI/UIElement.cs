/*
 * A base component for a tree of UI elements. Each element keeps an owner and a children list,
 * parents its children under a "ChildNode" transform, and uses the UIRenderer and UIStateManager
 * on the same object. Touch messages enter through OnMessage, pass to the subclass's
 * OnProcessMessage and bubble up the owners until one consumes them. The base handler focuses the
 * element and drives an optional Scrollable, turning the last drag deltas into a release velocity.
 * Changes to position, rect or visibility call RequestClip, which flags and enables the owner, or
 * the root itself. Its LateUpdate then reaches OnLateUpdate, where subclasses such as Button call
 * ExecuteClip to recompute clip rects from the top down.
 */
using UnityEngine;
using Shared.Data;
using System.Collections.Generic;
using SharedEngine.States;

namespace SharedEngine.UI
{

    [AddComponentMenu("")]
    [RequireComponent(typeof(UIRenderer))]
    [RequireComponent(typeof(UIStateManager))]
	abstract public class UIElement : MonoBehaviour
	{
		/// <summary>
		/// Caps the x and y of the release velocity on each axis. The z component is not clamped.
		/// </summary>
		const float MaxVelocity = 60f;

		public const float LayerUnit = 1f;
		/// <summary>
		/// 256 is 1 &lt;&lt; 8, the mask bit for GUILayer.
		/// </summary>
		public const int GUILayerMask = 256;
		public const int GUILayer = 8;

		/// <summary>
		/// Not serialized, so the list is filled at runtime by AddChild, InsertChild or
		/// ResetHierarchy.
		/// </summary>
		[System.NonSerialized]
		public List<UIElement> m_children = new List<UIElement>();
		public UIElement m_owner;

		public bool m_isAlphaRecursive = true;
		public Transform m_childNode;

		public ScrollType m_scrollType = ScrollType.Vertical;

		protected Scrollable m_scrollable;
		protected DataBinder m_dataBinder;

		private UIRenderer m_uiRenderer;

		private UIStateManager m_uiStateManager;

		private MessageCallback m_messageCallback;

		private bool m_isFocus = false;

		bool m_isVisible = true;
		bool m_isEnable = true;
		bool m_isActive = true;

		/// <summary>
		/// Deltas are dequeued only when Count exceeds this value before an enqueue, so the queue
		/// holds up to six: a count of 5 grows to 6, and at 6 one is dropped and one is added.
		/// </summary>
		const int m_deltaBufferSize = 5;
		Queue<Vector3> m_deltaQueue = new Queue<Vector3>();
		/// <summary>
		/// Realtime of the last Pressed. Up uses it to decide whether the drag was still moving.
		/// </summary>
		float m_lastMoveTime = 0f;

		/// <summary>
		/// Set by RequestClip and cleared at the start of Clip.
		/// </summary>
		bool IsHaveToClip{get; set;}

		internal UIElement Root
		{
			get
			{
				if(null == m_owner)
					return this;

				return m_owner.Root;
			}
		}

		internal UIElement Owner
		{
			get
			{
				return m_owner;
			}
			set
			{
				m_owner = value;
			}
		}

		internal Transform ChildNode {get {return m_childNode;}}

		internal bool IsEnable
		{
			get
			{
				return m_isEnable;
			}
			set
			{
				if(m_isEnable == value)
					return;

				m_isEnable = value;
			}
		}
		// NOTE: Just for local position of scene
		internal Vector3 LocalPosition
		{
			// Sums the local position of the parent transform, which AddChild sets to the owner's
			// ChildNode, with this element's own local position. For example, ChildNode (0,0,-1)
			// and element (10,20,0) give (10,20,-1).
			get
			{
				if(null == m_owner)
					return Vector3.zero;
				return transform.parent.localPosition + transform.localPosition;
			}
		}
			
		internal UITransform UITransform
		{
			get
			{
				// A snapshot of the element's position, scale, color, child node offset and
				// original rect. The rect is copied into a new UIRect.
				UITransform uiTransform = new UITransform();
				uiTransform.position			= transform.localPosition;
				uiTransform.scale						= transform.localScale;
				uiTransform.color						= UIRenderer.Color;
				uiTransform.childPosition = m_childNode.localPosition;
				uiTransform.rect = new UIRect();
				uiTransform.rect.CopyRect(UIRenderer.OriginalRect);

				return uiTransform;
			}
		}

		virtual public DataBinder DataBinder
		{
			get
			{
				return m_dataBinder;
			}

			set
			{
				m_dataBinder = value;
			}
		}

		abstract internal void ReleaseDataBinder();

		abstract internal void OnNotifyState(ObserveStateInfo observedStateInfo);

		/// <summary>
		/// Releases this element first, then each subtree depth-first.
		/// </summary>
		internal void ReleaseDataBinderRecursively()
		{
			ReleaseDataBinder();

			m_children.ForEach(
				delegate(UIElement rhs)
				{
					rhs.ReleaseDataBinderRecursively();
				}
			);
		}

		virtual internal void OnEnableUI()
		{
			m_children.ForEach(
				delegate(UIElement rhs)
				{
					rhs.OnEnableUI();
				}
			);
		}

		virtual internal void OnProcessMessage(Message message)
		{
			switch(message.Type)
			{
				case MessageType.Down:
					// A new press clears the old deltas, so a fling uses only the current drag.
					// Calling Scroll with zero velocity stops any running motion.
					m_deltaQueue.Clear();
					SetFocus(true);
					Scroll(Vector3.zero, ScrollControl.Velocity);
					break;
				case MessageType.Pressed:
					m_lastMoveTime = Time.realtimeSinceStartup;

					if(m_deltaQueue.Count > m_deltaBufferSize)
						m_deltaQueue.Dequeue();
					m_deltaQueue.Enqueue(message.TouchInfo.DeltaPos);
			
					Scroll(message.TouchInfo.DeltaPos, ScrollControl.Position);
					break;
				case MessageType.Up:
					// If the finger rested more than 0.05 s before lifting, no fling is started.
					if(Time.realtimeSinceStartup - m_lastMoveTime > 0.05f)
						break;
			
					// The queue can be empty here when Up comes within 0.05 s of the last move but
					// no Pressed arrived since the last Down; there is then nothing to average.
					if(0 == m_deltaQueue.Count)
						break;
					Vector3[] deltaArray = m_deltaQueue.ToArray();
					m_deltaQueue.Clear();
			
					Vector3 backVelocity = Vector3.zero;
					for(int i = 0; i < deltaArray.Length; ++i)
					{
						backVelocity.x += deltaArray[i].x;
						backVelocity.y += deltaArray[i].y;
						backVelocity.z += deltaArray[i].z;
					}
						
					// Averages the buffered deltas and clamps the result. For example, x deltas of
					// 10, 20 and 30 average to 20, while deltas of 100 and 80 average to 90 and
					// are clamped to 60.
					backVelocity.x = Mathf.Clamp(backVelocity.x/deltaArray.Length, -MaxVelocity, MaxVelocity);
					backVelocity.y = Mathf.Clamp(backVelocity.y/deltaArray.Length, -MaxVelocity, MaxVelocity);
			
					backVelocity.z = backVelocity.z/deltaArray.Length;

					Scroll(backVelocity, ScrollControl.Velocity);
					break;
			}

			// Runs for every message that reaches this handler, including the Focused and
			// LostFocused messages built by SetFocus.
			if(null != m_messageCallback)
				m_messageCallback(message);
		}

		internal void OnMessage(Message message)
		{
			OnProcessMessage(message);
			if(true == message.IsConsume)
				return;

			if(null != m_owner)
			{
				// CausedUI is changed to the child that passes the message on, before the owner
				// handles it.
				message.CausedUI = this;
				m_owner.OnMessage(message);
			}
		}

		/// <summary>
		/// Only a root counts. It adds up the elements restored by every UIRenderer below it,
		/// including inactive ones.
		/// </summary>
		internal int RestoreImageElement()
		{
			if(false == IsRoot())
				return 0;

			UIRenderer[] uiRenderers = GetComponentsInChildren<UIRenderer>(true);
			int restoredImageElementCount = 0;
		
			foreach(UIRenderer uiRendererComponent in uiRenderers)
				restoredImageElementCount += uiRendererComponent.RestoreImageElements();

			return restoredImageElementCount;
		}

		/// <summary>
		/// Generates the renderer, then the children depth-first, then applies the layer. Only the
		/// root clips, and it does so once the whole tree has been generated.
		/// </summary>
		internal virtual void Generate()
		{
			UIRenderer.Generate();

			foreach(UIElement uiComponent in m_children)
				uiComponent.Generate();

			Util.SetLayerRecursively(gameObject, gameObject.layer);

			if(IsRoot())
				Clip();
		}
				
		/// <summary>
		/// An element with m_isAlphaRecursive off stops the walk, so its whole subtree keeps its
		/// alpha.
		/// </summary>
		private void SetAlphaFromParent(float alpha)
		{
			if(false == m_isAlphaRecursive)
				return;

			UIRenderer.SetAlpha(alpha);
			foreach(UIElement child in m_children)
				child.SetAlphaFromParent(alpha);
		}

		/// <summary>
		/// True if any ancestor has a clip pending. ExecuteClip then leaves the work to that
		/// ancestor, whose Clip also covers this subtree.
		/// </summary>
		private bool IsHaveToClipParent()
		{
			if(null == m_owner)
				return false;

			if(m_owner.IsHaveToClip)
				return true;

			return m_owner.IsHaveToClipParent();
		}
		
		internal void ApplyMeshInfoAtOnce()
		{
			foreach(UIElement uiComponent in m_children)
                uiComponent.ApplyMeshInfoAtOnce();

			UIRenderer.ApplyMeshInfoAtOnce();
		}

		internal virtual void SetRect(UIRect rect)
		{
			UIRenderer.SetRect(rect);
			RequestClip();
		}

		/// <summary>
		/// A duplicate is ignored. A new child is put under ChildNode with zero position and unit
		/// scale, and every TouchableUI below it is marked ChildUI.
		/// </summary>
		internal void AddChild(UIElement child)
		{
			if(m_children.Contains(child))
				return;

			m_children.Add(child);

			child.Owner = this;
			child.transform.parent = m_childNode;
			child.transform.localPosition = Vector3.zero;
			child.transform.localScale = Vector3.one;
			TouchableUI[] touchables = child.GetComponentsInChildren<TouchableUI>();
			foreach(TouchableUI visit in touchables)
				visit.Type = SharedEngine.Input.TouchableType.ChildUI;
		}

		internal void InsertChild(int idx, UIElement child)
		{
            // An existing child is only moved. The index is clamped after the removal, and the
            // owner and transform are left as they are.
            if (m_children.Contains(child))
            {
                m_children.Remove(child);
                m_children.Insert(Mathf.Clamp(idx, 0, m_children.Count), child);
                return;
            }

            // For example, with 4 children, an idx of -3 inserts at 0 and an idx of 10 appends at
            // 4.
            idx = Mathf.Clamp(idx, 0, m_children.Count);
            m_children.Insert(idx, child);

			child.Owner = this;
			child.transform.parent = m_childNode;
			child.transform.localPosition = Vector3.zero;
			child.transform.localScale = Vector3.one;
			TouchableUI[] touchables = child.GetComponentsInChildren<TouchableUI>();
			foreach(TouchableUI visit in touchables)
				visit.Type = SharedEngine.Input.TouchableType.ChildUI;
		}

		/// <summary>
		/// Changes only the list. The child's Owner and transform stay as they are.
		/// </summary>
		internal void RemoveChild(UIElement child)
		{
			if(false == m_children.Contains(child))
				return;
			m_children.Remove(child);
		}


		/**
		 * Owner가 갖고 있는 클립 정보를 Child에 전달한다. 단, 이는 재귀함수 형태로
		 * 각 UIComponent 의 자식에도 전달된다.
		 * 크리티컬 한 함수임으로, 함부로 건드리지 않는다.
		 */
		internal void Clip()
		{
			// The flag is cleared before the visibility check, so a hidden element's pending
			// request is dropped as well.
			IsHaveToClip = false; // Processed already

			if(false == m_isVisible)
				return;

            if (m_children.Count == 0)
                return;

			// The rect is moved into each child's space and then moved back, so every child starts
			// from the same parent rect. A child at (30,10) is clipped against the parent rect
			// shifted by (-30,-10).
			UIRect parentClippedRect = UIRenderer.ClippedRect;

			foreach(UIElement child in m_children)
			{
				Vector2 childPos = child.LocalPosition;
				
				parentClippedRect.Translate(-childPos.x, -childPos.y);
				child.UIRenderer.Clip(parentClippedRect);
				parentClippedRect.Translate(childPos.x, childPos.y);
				child.Clip();
			}
		}

	    /// <summary>
	    /// The request goes to the owner, because the owner's Clip sets the clip of this element's
	    /// renderer. Enabling the owner makes its LateUpdate run.
	    /// </summary>
	    public void RequestClip()
	    {
			if(null == m_owner)
			{
				enabled = true;
				IsHaveToClip = true;
			}
			else
			{
				m_owner.enabled = true;
				m_owner.IsHaveToClip = true;
			}
	    }

		internal void MoveLocalPos(Vector3 delta)
		{
			transform.localPosition += delta;
			RequestClip();
		}

		internal void MoveChildLocalPos(Vector3 delta)
		{
			m_childNode.transform.localPosition += delta;
			RequestClip();
		}

		internal void SetFocus(bool isFocus)
		{
			if(isFocus == m_isFocus)
				return;

			// LostFocused goes straight to each sibling's OnProcessMessage, not through OnMessage,
			// so it does not bubble to the owners.
			if(false == IsRoot())
			{
				foreach(UIElement visit in Owner.Children)
				{
					if(visit == this)
						continue;

					visit.m_isFocus = false;
					Message message = new Message();
					message.Type = MessageType.LostFocused;
					message.CausedUI = visit;
					visit.OnProcessMessage(message);
				}
			}
	        
			m_isFocus = true;
			Message selfMessage = new Message();
			selfMessage.Type = MessageType.Focused;
			selfMessage.CausedUI = this;
			OnProcessMessage(selfMessage);
		}

		internal void Scroll(Vector3 deltaPos, ScrollControl scrollType)
		{
			// Does nothing until Start has found a Scrollable. Vertical drops x and Horizontal
			// drops y, while other types pass the delta unchanged.
			if(null == m_scrollable)
				return;

			switch(m_scrollType)
			{
				case ScrollType.Vertical:
					deltaPos.x = 0f;
					break;
				case ScrollType.Horizontal:
					deltaPos.y = 0f;
					break;
			}
			
			m_scrollable.Scroll(deltaPos, scrollType);
		}

		internal void ExecuteClip()
		{
			if(true == IsHaveToClip && false == IsHaveToClipParent())
			{
				Clip();
			}
		}

	    // NOTE: Just for scene position of scene
		internal void SetLocalPos(Vector3 pos)
		{
	        transform.localPosition = pos;
	        RequestClip();
		}
			
		internal void SetChildLocalPos(Vector3 pos)
		{
	        m_childNode.transform.localPosition = pos;
	        RequestClip();
		}

	    /// <summary>
	    /// Adds to the value passed in rather than replacing it, so the caller should start from
	    /// zero. A root adds its own local position, and every other element adds LocalPosition.
	    /// </summary>
	    public void GetAccumulatedLocalPosition(ref Vector3 position)
	    {
	        if (null == m_owner)
				position += transform.localPosition;
			else
	            position += LocalPosition;

	        if (null != m_owner)
	            m_owner.GetAccumulatedLocalPosition(ref position);
		}

        public void Awake()
		{
			OnPostAwake();
		}

        public void Start()
		{
            // Looked up in Start, so Scroll has no effect on messages that arrive before Start.
            m_scrollable = GetComponent<Scrollable>();
			OnPostStart();
		}

		public void LateUpdate()
		{
			OnLateUpdate();
		}

		internal void ResetState()
		{
			StateManager.ResetState();

			foreach(UIElement uiComponent in m_children)
				uiComponent.ResetState();
		}

		abstract internal void OnPostAwake();
		abstract internal void OnPostStart();
		abstract internal void OnLateUpdate();

	    public bool IsRoot()
	    {
	        if (null == m_owner)
	            return true;
	        return false;
		}

        public UIStateManager StateManager
		{
			get
			{
				if(null == m_uiStateManager)
					m_uiStateManager = GetComponent<UIStateManager>();

				return m_uiStateManager;
			}
		}

	    /// <summary>
	    /// Depth-first preorder that returns the first match. A child's name is checked before its
	    /// subtree is searched.
	    /// </summary>
	    public UIElement FindChild(string findName)
	    {
	        UIElement uiChild = null;
	        foreach (UIElement child in m_children)
	        {
	            if (child.name == findName)
	                uiChild = child;
	            else
				    uiChild = child.FindChild(findName);

	            if (null != uiChild)
	                break;
	        }

	        return uiChild;
	    }

	    public T FindChild<T>(string name) where T : UIElement
	    {
		    T childType = default(T);
			foreach (UIElement child in m_children)
	        {
			    // A child with the right name but the wrong type is not returned, and its own
			    // children are searched instead.
			    if (child.name == name && child is T)
			    {
				    childType = child as T;
			    }
                else 
				    childType = child.FindChild<T>(name);

				if (null != childType)
				    break;
		    }

		    return childType;
	    }

	    /// <summary>
	    /// NOTE : Start와 같은 초기화 진행 후 돌려야 함. 
	    /// </summary>
		public void FindChildren<T>(string containsString, ref List<T> children) where T : UIElement
	    {
			// A matching child's subtree is not searched. The list is sorted at every level of
			// recursion, including any entries the caller already had.
			foreach (UIElement child in m_children)
	        {
				if (child.name.Contains(containsString) && child is T)
				    children.Add(child as T);
                else
					child.FindChildren(containsString, ref children);
		    }

			children.Sort(ComponentCompare.CompareComponentByName);
	    }

	    /// <summary>
	    /// True for any ancestor, and false when parent is this element itself.
	    /// </summary>
	    public bool IsChildOfParent(UIElement parent)
	    {
	        if (null == m_owner)
	            return false;

	        if (m_owner == parent)
	            return true;

	        return m_owner.IsChildOfParent(parent);
	    }

		public bool IsVisible
		{
			get
			{
				return m_isVisible;
			}
			set
			{
				if(m_isVisible == value)
					return;

				m_isVisible = value;

                // Also includes renderers on inactive objects. Showing the element again requests
                // a new clip, because hidden elements skip Clip.
                MeshRenderer[] renderers = gameObject.GetComponentsInChildren<MeshRenderer>(true);
                foreach (MeshRenderer renderer in renderers)
                    renderer.enabled = m_isVisible;

                if (m_isVisible)
                    RequestClip();
			}
		}

		public bool IsTouchable
		{
			set
			{
				Input.Touchable touchableComponent = gameObject.GetComponent<Input.Touchable>();
				if(null != touchableComponent)
					touchableComponent.IsEnable = value;
			}
		}

		public bool IsActive
		{
			get
			{
				return m_isActive;
			}
			set
			{
				m_isActive = value;
				gameObject.SetActive(m_isActive);
            }
		}

		public bool SetTransition(string transitionName)
		{
			return StateManager.SetTransition(transitionName);
		}

		public void SetColor(Color color, bool isColorRecursive = false)
	    {
			UIRenderer.SetColor(color);

			if(isColorRecursive)
			{
				foreach(UIElement child in m_children)
                {
					// Text boxes are skipped together with their subtrees.
					if(child as BaseTextBox)
                        continue;

					child.SetColor(color, isColorRecursive);
                }
			}
	    }

	    /// <summary>
	    /// Unlike SetAlphaFromParent, this always applies to the element itself. Each child then
	    /// follows its own m_isAlphaRecursive flag.
	    /// </summary>
	    public void SetAlpha(float alpha)
	    {
			UIRenderer.SetAlpha(alpha);
	        foreach (UIElement child in m_children)
	            child.SetAlphaFromParent(alpha);
	    }

		public void Initialize()
		{
			UIRenderer[] uiRenderers = gameObject.GetComponentsInChildren<UIRenderer>(true);
			foreach(UIRenderer uiRenderer in uiRenderers)
				uiRenderer.Initialize();
		}
		/// <summary>
		/// Destroys empty "ChildNode" objects, so a fresh one is created at (0,0,-1) with unit
		/// scale. An existing node with children loses its image, mesh filter and mesh renderer
		/// components.
		/// </summary>
		public void EnsureChildNode()
		{
			for(int i=0; i<transform.childCount; ++i)
			{
                Transform child = transform.GetChild(i);
				if("ChildNode" == child.name && 0 == child.childCount)
				{
					DestroyImmediate(child.gameObject);
				}
			}
		
			m_childNode = transform.Find("ChildNode");
			if(null == m_childNode)
			{
				GameObject childNode = new GameObject("ChildNode");
		
				m_childNode = childNode.transform;
	
				m_childNode.parent = transform;
				m_childNode.transform.localPosition = new Vector3(0, 0, -1);
				m_childNode.localScale = Vector3.one;
			}
			else
			{
                ImageElement imageComponent = m_childNode.GetComponent<ImageElement>();
                MeshFilter mf = m_childNode.GetComponent<MeshFilter>();
                MeshRenderer mr = m_childNode.GetComponent<MeshRenderer>();
				if(null != imageComponent)
					DestroyImmediate(imageComponent);
				if(null != mf)
					DestroyImmediate(mf);
                if (null != mr)
					DestroyImmediate(mr);
			}
		}

		public void EnsureImageElementNode()
		{
			if(null == UIRenderer)
				Debug.Log("Name : "+name);

			UIRenderer.EnsureImageElementNode();
		}

		/// <summary>
		/// Rebuilds the children list from the direct children of ChildNode. Each one loses its
		/// UIRoot and gets its Owner set, and the list is then sorted. Unlike AddChild, transforms
		/// are not reset. Only a root gets a UIRoot.
		/// </summary>
		public void ResetHierarchy()
		{
			EnsureChildNode();
			EnsureImageElementNode();
			
			m_children.Clear();
            
			for(int i = 0; i < m_childNode.childCount; ++i)
			{
				Transform childFromNode = m_childNode.GetChild(i);
				UIElement childComponent = childFromNode.gameObject.GetComponent<UIElement>();
				if(null == childComponent)
					continue;
				
				UIRoot rootComponent = childComponent.gameObject.GetComponent<UIRoot>();
				if(null != rootComponent)
					DestroyImmediate(rootComponent);
				
				childComponent.Owner = this;
				
				m_children.Add(childComponent);
			}
			
			m_children.Sort(new UIElementSorter());

            if (IsRoot())
            {
                UIRoot rootComponent = gameObject.GetComponent<UIRoot>();
                if (null == rootComponent)
                    gameObject.AddComponent<UIRoot>();
            }
		}

		public Vector3 HotSpot
		{
			get
			{
				// World position plus half the original rect plus the rect offset. For example, x
				// -50 and width 100 give 0. It reads the cached renderer field that the UIRenderer
				// property fills.
				Vector3 position = transform.position;
				UIRect rect = m_uiRenderer.OriginalRect;
				Vector3 halfSize = new Vector3(rect.Width/2f + rect.x, rect.Height/2f + rect.y, 0);
				
				return position + halfSize;
			}
		}

		public MessageCallback MessageCallback
		{
			// Replaces any earlier callback rather than adding to it.
			set
			{
				m_messageCallback = value;
			}
		}

		// NOTE : Start 계열에서 호출한다.
		// 일단 static 변경 금지
		public UIRenderer UIRenderer
		{
			get
			{
				if(null == m_uiRenderer)
					m_uiRenderer = GetComponent<UIRenderer>();

				return m_uiRenderer;
			}
		}

		public List<UIElement> Children
		{
			get
			{
				return m_children;
			}
		}
	}
}
