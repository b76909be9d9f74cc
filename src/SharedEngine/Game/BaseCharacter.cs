/*
 * Reusable character built on CachedResource that assembles its look from item parts held in a
 * PartsSystem. Equipping an item first unequips whatever holds its slots, then attaches the item's
 * parts and runs its equip script. Unequipping reverses that and refills empty slots from the
 * default part names. OnInitialize applies default parts and a position, OnUse resets the action
 * and AI state managers and starts default effects, and OnRestore stops those effects, returns
 * every part and deactivates the object. Components are fetched lazily and cached, and Awake
 * creates the shadow before handing off to subclasses.
 */
using UnityEngine;
using Shared.UnityDebug;
using SharedEngine.Timer;
using SharedEngine.Tables;
using SharedEngine.Game;
using SharedEngine.Shadow;
using System.Collections.Generic;
using SharedEngine.Command;

namespace SharedEngine.Game
{
    [AddComponentMenu("")]
    public abstract class BaseCharacter : CachedResource
    {
        public BoneBase m_boneBase = null;
        public PartsSystem m_partsSystem = null;
        public ActionStateManager m_actionStateManager = null;
        public AIStateManager m_aiStateManager = null;

        public GameObject m_shadow = null;

        private TargetMoveController m_targetMoveController = null;
        private AnimationController m_animationController = null;
        private MoveController m_moveController = null;
        private DynamicProperty m_dynamicProperty = null;
        private BuffManager m_buffManager = null;


        /// <summary>
        /// These lists hold names, not instances: default parts are resolved through PartsTable and
        /// AssetManager.Parts, and default effects through EffectPlayer.
        /// </summary>
        public List<string> m_animationList = new List<string>();
        public List<string> m_defaultPartsList = new List<string>();
        public List<string> m_defaultEffectList = new List<string>();


        public float m_radius = 1.0f;

        protected List<ItemParts> m_itemPartsList = new List<ItemParts>();
        private List<Effect> m_defaultEffects = new List<Effect>();

        /// <summary>
        /// Each cached getter like this stores the first GetComponent result. If the component is
        /// missing, the field stays null, so GetComponent is retried on every access and null is
        /// returned.
        /// </summary>
        public TargetMoveController TargetMoveController
        {
            get
            {
                if (null == m_targetMoveController)
                {
                    m_targetMoveController = GetComponent<TargetMoveController>();
                }

                return m_targetMoveController;
            }
        }

        public AnimationController AnimationController
        {
            get
            {
                if (null == m_animationController)
                {
                    m_animationController = GetComponent<AnimationController>();
                }

                return m_animationController;
            }
        }

        /// <summary>
        /// Created as a plain object on first read and then kept for this character's lifetime,
        /// including across reuse.
        /// </summary>
        public DynamicProperty DynamicProperty
        {
            get
            {
                if (null == m_dynamicProperty)
                {
                    m_dynamicProperty = new DynamicProperty();
                }

                return m_dynamicProperty;
            }
        }

        public BuffManager BuffManager
        {
            get
            {
                // Unlike the other getters, this one creates the component: the first read adds a
                // BuffManager to this GameObject and sets its Owner, so reading the property has
                // that side effect.
                if(null == m_buffManager){
					m_buffManager = gameObject.AddComponent<BuffManager>();
					m_buffManager.Owner = this;
				}
				
				return m_buffManager;
            }
        }

        public MoveController MoveController
        {
            get
            {
                if (null == m_moveController)
                {
                    m_moveController = GetComponent<MoveController>();
                }

                return m_moveController;
            }
        }

        public BoneBase BoneBase
        {
            get { return m_boneBase; }
            set { m_boneBase = value; }
        }

        public PartsSystem PartsSystem
        {
            get { return m_partsSystem; }
            set { m_partsSystem = value; }
        }

        public ActionStateManager ActionStateManager
        {
            get { return m_actionStateManager; }
            set { m_actionStateManager = value; }
        }

        public AIStateManager AIStateManager
        {
            get { return m_aiStateManager; }
            set { m_aiStateManager = value; }
        }

        public List<string> DefaultItems { get { return m_defaultPartsList; } }
        public List<string> DefaultEffects { get { return m_defaultEffectList; } }
        public List<string> AnimationList { get { return m_animationList; } }

        public GameObject Shadow
        {
            set { m_shadow = value; }
        }

        public float Radius
        {
            get { return m_radius; }
            set { m_radius = value; }
        }

        /// <summary>
        /// Both read the current state straight from m_actionStateManager, which must already be
        /// assigned.
        /// </summary>
        public string Action
        {
            get { return m_actionStateManager.Current.name; }
        }

        public ActionState ActionState
        {
            get { return m_actionStateManager.Current; }
        }

        /// <summary>
        /// Does nothing for an item that is already equipped. Otherwise it first unequips the
        /// equipped item sharing a slot, which also refills emptied slots with default parts. Each
        /// of the new item's parts then goes into the parts system, and any part it displaces, such
        /// as a default that was just refilled, has Restore called. Finally it runs the equip
        /// script and records the item.
        /// </summary>
        public void AttachItemParts(ItemParts itemParts)
        {
            if (m_itemPartsList.Contains(itemParts))
            {
                return;
            }

            ItemParts replaceParts = FindReplaceParts(itemParts);
            if (null != replaceParts)
            {
                DetachItemParts(replaceParts);
            }

            // 아이템에 속한 모든 부품을 사용합니다.
            itemParts.RetrieveParts();
            List<Parts> partsList = itemParts.PartsList;
            foreach (Parts parts in partsList)
            {
                // AttachParts returns the part that was previously in that slot, or null.
                Parts restoreParts = m_partsSystem.AttachParts(parts, false);
                if (null != restoreParts)
                {
                    restoreParts.Restore();
                }
            }

            // 아이템 스크립트를 실행합니다.
            ExecuteItemScript(itemParts.ItemPartsProperty.itemScript, true);

            m_itemPartsList.Add(itemParts);
        }

        /// <summary>
        /// Reverses AttachItemParts for an equipped item. It detaches the item's parts, hands them
        /// back through RestoreParts, runs the unequip script and forgets the item.
        /// ReplaceEmptyToDefault then fills any slot left empty with its default part.
        /// </summary>
        public void DetachItemParts(ItemParts itemParts)
        {
            if (false == m_itemPartsList.Contains(itemParts))
            {
                return;
            }

            // 아이템에 속한 모든 부품을 제거합니다.
            List<Parts> partsList = itemParts.PartsList;
            foreach (Parts parts in partsList)
            {
                m_partsSystem.DetachParts(parts);
            }

            // 진짜 부품의 사용을 중단합니다.
            itemParts.RestoreParts();

            // 아이템 스크립트를 중지합니다.
            ExecuteItemScript(itemParts.ItemPartsProperty.itemScript, false);

            m_itemPartsList.Remove(itemParts);
            ReplaceEmptyToDefault();
        }

        /// <summary>
        /// For an equipped item, each part is detached and attached again with false as
        /// AttachParts' second argument; the Sub variant below passes true. Any displaced part
        /// returned by AttachParts is not used.
        /// </summary>
        public void AttachItemOnlyPartsToMain(ItemParts itemParts)
        {
            if (false == m_itemPartsList.Contains(itemParts))
            {
                return;
            }

            // 아이템에 속한 모든 부품을 제거합니다.
            List<Parts> partsList = itemParts.PartsList;
            foreach (Parts parts in partsList)
            {
                m_partsSystem.DetachParts(parts);
                m_partsSystem.AttachParts(parts, false);
            }
        }

        public void AttachItemOnlyPartsToSub(ItemParts itemParts)
        {
            if (!m_itemPartsList.Contains(itemParts))
            {
                return;
            }

            // 아이템에 속한 모든 부품을 제거합니다.
            List<Parts> partsList = itemParts.PartsList;
            foreach (Parts parts in partsList)
            {
                m_partsSystem.DetachParts(parts);
                m_partsSystem.AttachParts(parts, true);
            }
        }

        /// <summary>
        /// For each default part name, looks up its slot in PartsTable and, only when that slot is
        /// empty, retrieves and attaches a fresh instance; occupied slots keep their current part.
        /// Two names for the same slot attach only once, since the second finds the slot filled.
        /// </summary>
        public void ReplaceEmptyToDefault()
        {
            foreach (string partsName in m_defaultPartsList)
            {
                PartsProperty property = PartsTable.GetProperty(partsName);

                if (false == m_partsSystem.IsExistParts(property.slotType))
                {
                    Parts parts = AssetManager.Parts.Retrieve(partsName);
                    Parts replaceParts = m_partsSystem.AttachParts(parts, false);
                    // The check expects nothing to be displaced, since the slot was just found
                    // empty.
                    Log.Error(null == replaceParts, "(BaseCharacter.ReplaceEmptyToDefault) 어태치할때 떨어지는 파츠가 존재해선 안되는데, 존재하넹..확인해바.");
                }
            }
        }

        public void RestoreAllParts()
        {
            // Iterates over a copy because DetachItemParts removes entries from m_itemPartsList.
            // Each detach refills empty slots with defaults, so DetachAllParts afterwards strips
            // those defaults along with every other attached part, and Restore is called on each
            // of them.
            ItemParts[] clearItemList = m_itemPartsList.ToArray();
            foreach (ItemParts itemParts in clearItemList)
            {
                DetachItemParts(itemParts);
            }

            Parts[] detachedPartlist = m_partsSystem.DetachAllParts();
            foreach (Parts parts in detachedPartlist)
            {
                parts.Restore();
            }
        }

        /// <summary>
        /// Handles each parameter by type: true equips default parts, a Vector3 sets the world
        /// position, and other values are ignored here. All parameters then go to OnPostInitialize.
        /// With null parameters nothing runs, not even OnPostInitialize.
        /// </summary>
        internal override void OnInitialize(params object[] parameters)
        {
            if (null == parameters)
                return;

            foreach (object rhs in parameters)
            {
                if (rhs is bool)
                {
                    bool isFullEquip = (bool)rhs;
                    if (isFullEquip)
                    {
                        // 기본형 장비를 입힙니다.
                        ReplaceEmptyToDefault();
                    }
                }
                else if (rhs is Vector3)
                {
                    Vector3 destPosition = (Vector3)rhs;
                    transform.position = destPosition;
                }
            }

            OnPostInitialize(parameters);
        }

        protected override void OnUse()
        {
            // Activates the object, resets both state managers (which must be assigned) and
            // restarts the default effects.
            PrepareAnimation();

            gameObject.SetActive(true);

            // 주체자의 현재 상태를 초기화합니다.
            m_actionStateManager.ResetState();

            // AI의 현재 상태를 초기화합니다.
            m_aiStateManager.ResetState();


            // 기본적으로 활성화되어야 하는 이펙들을 활성화시킵니다.
            EnableDefaultFX();
        }

        protected override void OnRestore()
        {
            // Moves the character back under ResourceNode, stops its default effects and returns
            // all parts before deactivating it.
            transform.parent = ResourceNode;

            DisableDefaultFX();
            RestoreAllParts();

            gameObject.SetActive(false);
        }

        private void EnableDefaultFX()
        {
            // Stopping effects from any earlier call first keeps repeated calls from stacking
            // copies. Each default effect plays parented to this transform and is kept for
            // DisableDefaultFX.
            DisableDefaultFX();

            m_defaultEffectList.ForEach(rhs => m_defaultEffects.Add(EffectPlayer.Play(rhs, transform)));
        }

        protected void DisableDefaultFX()
        {
            m_defaultEffects.ForEach(rhs => rhs.Stop());
            m_defaultEffects.Clear();
        }

        private void EndableShadow()
        {
            // m_shadow starts as a template. When it is set, it is replaced by an instance
            // parented here at the local origin and named Shadow. The instance must carry a
            // PlanarShadow, whose render callback then switches this character to always animate.
            if (null == m_shadow)
                return;

            m_shadow = Object.Instantiate(m_shadow) as GameObject;
            m_shadow.transform.parent = transform;
            m_shadow.transform.localPosition = Vector3.zero;

            Vector3 localSc = m_shadow.transform.localScale;
            m_shadow.transform.localScale = localSc;

            m_shadow.name = "Shadow";

            PlanarShadow = m_shadow.GetComponent<PlanarShadow>();
            PlanarShadow.OwnerTransform = transform;
            PlanarShadow.m_renderedCallback = ChangeAnimationCulling;
        }

        private void PrepareAnimation()
        {
        }
        public PlanarShadow PlanarShadow { get; set; }
		
        /// <summary>
        /// The equipped item that has a part in one of the slots partsItem's parts go to, or null.
        /// partsItem's parts need not be retrieved yet; their slots come from the parts table.
        /// </summary>
        virtual public ItemParts FindReplaceParts(ItemParts partsItem)
        {
            // Slots come from PartsTable, and names with no table entry are skipped. The first
            // equipped item found is returned, checking slots in PartsArray order.
            foreach (string partsName in partsItem.ItemPartsProperty.PartsArray)
            {
                PartsProperty property = PartsTable.GetProperty(partsName);
                if (null == property)
                    continue;

                ItemParts replaceParts = m_itemPartsList.Find(rhs => rhs.PartsList.Exists(parts => parts.m_slotToAttach == property.slotType));
                if (null != replaceParts)
                    return replaceParts;
            }

            return null;
        }
		
        public void ExecuteItemScript(string scriptName, bool isEquip)
        {
            // Nothing runs for a null, empty or "None" script name.
            if (null == scriptName || 0 == scriptName.Length || "None" == scriptName)
                return;

            if (isEquip)
                ItemScriptExecutor.ExecuteEquip(scriptName, this);
            else
                ItemScriptExecutor.ExecuteUnEquip(scriptName, this);
        }
        public void CauseLack(float lackTime)
        {
            // Freezes animation, movement and target movement for lackTime seconds; all three
            // components must be present.
            AnimationController.Pause(lackTime);
            MoveController.Pause(lackTime);
            TargetMoveController.Pause(lackTime);
        }
        public void Awake()
        {
            // The shadow instance exists before the subclass's OnPostAwake runs.
            EndableShadow();
            OnPostAwake();
        }
        public void Start()
        {
            OnPostStart();
        }
		
        abstract public void OnPostStart();

        abstract public void OnPostAwake();

        abstract protected void OnPostInitialize(object[] parameters);
        public void ChangeAnimationCulling()
        {
            // Uses this GameObject's own Animation through the legacy animation property, not
            // TargetAnimation, so an Animation assigned through SubjectAnimation keeps its culling
            // type.
            AnimationController.animation.cullingType = AnimationCullingType.AlwaysAnimate;
        }

	}
}
