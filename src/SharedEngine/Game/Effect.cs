using UnityEngine;
using Shared.UnityDebug;

namespace SharedEngine.Game
{
    [AddComponentMenu("")]
    public abstract class Effect : CachedResource
    {
        public string m_mainNodeName; //diff , mainNode 대상으로 하위에 있는 트랜스폼을 찾음
        public string m_subNodeName; //diff , mainBone 상위에 있는 트랜스폼을 찾음

        public string m_rotationNodeName; //diff , 회전값을 취할 대상
        public float m_lifeTime;
        public AttachMode m_attachMode = AttachMode.World;  
        public AffectedElement m_affectedElement = AffectedElement.Position;
        public bool m_isPlayWhenBlending = true;    //블렌딩 되는 timePosition에서 호출될지 결정

        public Vector3      m_rotaionOffset = Vector3.zero;

        protected Vector3   m_localPos  = Vector3.zero;
        protected Quaternion m_localRotation = Quaternion.identity;

        protected Vector3 m_forward     = Vector3.zero;
        protected Vector3 m_up          = Vector3.zero;
        /// <summary>
        /// Assigning a Vector2 widens it to a Vector3 with z = 0.
        /// </summary>
        protected Vector3 m_right       = Vector2.zero;

        private static Vector3 XAxis             = new Vector3(1.0f, 0.0f, 0.0f);
        private static Vector3 YAxis             = new Vector3(0.0f, 1.0f, 0.0f);
        private static Vector3 ZAxis             = new Vector3(0.0f, 0.0f, 1.0f);

        /// <summary>
        /// Set in Awake from the prefab's up axis and decides which axes SetAttachRoot re-aims.
        /// </summary>
        private RotationCorrection m_rotationCorrection = RotationCorrection.Forward;

        protected float m_startTime = 0f;

        /// <summary>
        /// Measured from OnUse, or from Play where Play takes the level time again (ComplexFX).
        /// </summary>
        public float ElapsedTime { get { return Time.timeSinceLevelLoad - m_startTime; } }

        /// <summary>
        /// 이펙트 초기화 작업
        /// </summary>
        /// <param name="parameters">
        /// m_parameters[0] : Transform 캐릭터 최상위 노드 
        /// </param>
        internal override void OnInitialize(params object[] parameters)
        {
            if (parameters == null)
                return;

            // A Transform argument attaches the effect to that character; a Vector3 argument moves
            // it to that world position. When both are passed, the later one decides the final
            // position.
            foreach (object iter in parameters)
            {
                if (iter is Transform)
                {
                    Transform root = iter as Transform;
                    SetAttachRoot(root);
                }
                else if (iter is Vector3)
                {
                    Vector3 startPos = (Vector3)iter;
                    transform.position = startPos;   
                }
            }    
        }

        protected override void OnUse()
        {
            m_startTime = Time.timeSinceLevelLoad;
            gameObject.SetActive(true);
        }

        protected override void OnRestore()
        {
            // 다시 리소스 보관용 노드로 이동시킨다.
            transform.parent = ResourceNode;
            // 행렬을 리소스 정보와 동일되게 복원한다.
            transform.localPosition = m_localPos;
            transform.localRotation = m_localRotation;
            // Assigning rotation after localRotation re-aims the object along the forward and up
            // vectors captured in Awake.
            transform.rotation = Quaternion.LookRotation(m_forward, m_up);

            gameObject.SetActive(false);
        }

        private void SetAttachRoot(Transform root)
        {
            //갓이펙트와 같은 커스텀 이펙트의 경우 서브노드가 필요하지 않으므로 null
            Transform parentNode = Util.FindBone( root, m_mainNodeName, m_subNodeName );
            // rotationNode is dereferenced below for the World mode's rotation steps, so
            // m_rotationNodeName must resolve under the root whenever Rotation is selected.
            Transform rotationNode = Util.FindBone(root, m_rotationNodeName);
            if ( null == parentNode )
            {
                Log.Error(string.Format("(Effect.SetAttachRoot) Effect : {0} 의 AttachNode 이름이 이상합니다. mainNode = {1}  subNode = {2}",
                    this.name, m_mainNodeName, m_subNodeName));
                return;
            }

            switch (m_attachMode) 
            {
                case AttachMode.World : 
                    // 이펙트가 회전값을 가져야 하는 경우 방향벡터를 회전값 노드 기준으로 보정해줌
                    if ((m_affectedElement & AffectedElement.Rotation) != 0)
                    {
                        // Right is assigned first, then forward and up overwrite the orientation,
                        // so when both flags are set the up assignment decides the final rotation.
                        if ((m_rotationCorrection & RotationCorrection.Up) != 0)
                            transform.right = rotationNode.TransformDirection(m_right);

                        if ((m_rotationCorrection & RotationCorrection.Forward) != 0)
                        {
                            Vector3 forward = rotationNode.TransformDirection(m_forward);
                            transform.forward = forward;    
                        }

                        if ((m_rotationCorrection & RotationCorrection.Up) != 0) 
                        {
                            Vector3 up = rotationNode.TransformDirection(m_up);
                            transform.up = up;  
                        }
                    }

                    if ((m_affectedElement & AffectedElement.Position) != 0)
                        transform.position = parentNode.TransformPoint(m_localPos);

                    // The offset is applied in Euler degrees after the position and rotation have
                    // been set, so it turns the effect about its own local axes.
                    if (Vector3.zero != m_rotaionOffset)
                        transform.Rotate(m_rotaionOffset);

                    break;
                case AttachMode.Local :
                    // In Local mode the effect becomes a child of the bone and follows it each
                    // frame, while World mode only copies the pose once.
                    transform.parent        = parentNode;
                    transform.localPosition = m_localPos;
                    transform.localRotation = m_localRotation;
                    
                    break;
            }
        }

        protected abstract void OnPreAwake();
        protected abstract void OnPostAwake();

        /// <summary>
        /// 이펙트를 출력합니다.
        /// </summary>
        public abstract void Play();

        /// <summary>
        /// 출력중인 이펙트를 정지합니다. 정지된 이펙트는 사라집니다.
        /// </summary>
        public abstract void Stop();

        /// <summary>
        /// 재생중인 이펙트를 일시정지합니다.
        /// </summary>
        public abstract void Pause();

        /// <summary>
        /// 일시정지된 이펙트를 재생합니다.
        /// </summary>
        public abstract void Resume();

        public AttachMode AttachMode { 
            get { return m_attachMode; } 
        }

        public bool IsPlayWhenBlending {
            get { return m_isPlayWhenBlending; }
        }

        /// <summary>
        /// 이펙트의 로직이 수행됩니다.
        /// </summary>
        public void Awake()
        {
            OnPreAwake();
            //캐릭터의 자식 노드가 되어 실시간으로 움직여야 하는 이펙트를 위해, 항상 월드좌표를 0으로 변경해선 안됨

            m_localPos      = transform.localPosition;
            m_localRotation = transform.localRotation;

            m_forward       = transform.forward;
            m_up            = transform.up;
            m_right         = transform.right;

            // Only an effect whose prefab up axis is exactly +Z gets both its forward and up
            // vectors corrected when it is attached.
            if (m_up == ZAxis)
                m_rotationCorrection = RotationCorrection.Forward | RotationCorrection.Up;
            else
                m_rotationCorrection = RotationCorrection.Forward;

            OnPostAwake();
        }
    }
}
