/*
 * Builds a flat square mesh in the local XZ plane with per-vertex colors, then fades its grey
 * level in or out over time. Start fills the vertex, UV and color arrays, writes them into the
 * MeshFilter's mesh and disables the component. Update therefore runs only after FadeIn or FadeOut
 * re-enables it. Update ramps the color each frame through SetColor and disables the component
 * again once the fade reaches its end. OnBecameVisible forwards visibility to an optional
 * callback.
 */
namespace SharedEngine.Shadow
{
    using System;
    using UnityEngine;
    using SharedEngine.UI;

    [AddComponentMenu("CalsaNex/Shadow/PlanarShadow")]
    public sealed class PlanarShadow : MonoBehaviour
    {
        public RenderedCallback m_renderedCallback;

        public LayerMask m_landLayer = 0;
        public UnityEngine.Color m_shadowColor = UnityEngine.Color.black;
        public UnityEngine.Transform m_ownerTransform;
        public float m_radius = 0.5f;
        public bool m_isHeight = true;
        public float m_lifeTime = 1f;
        private bool m_isInverse;
        private UnityEngine.Transform m_myTransform;
        private UnityEngine.MeshFilter m_meshFilter;
        private float m_elapsedTime;

        /// <summary>
        /// Vertices, UVs and colors share one corner order: index 0 is (-x,-z), 1 is (+x,-z), 2 is
        /// (-x,+z) and 3 is (+x,+z).
        /// </summary>
        private UnityEngine.Vector3[] m_vetices = new Vector3[4];
        private UnityEngine.Vector2[] m_uvs = new Vector2[4];
        private UnityEngine.Color[] m_colors = new Color[4];


        public void Start()
        {
            this.m_uvs[0].x = 0f;
            this.m_uvs[0].y = 0f;
            this.m_uvs[1].x = 1f;
            this.m_uvs[1].y = 0f;
            this.m_uvs[2].x = 0f;
            this.m_uvs[2].y = 1f;
            this.m_uvs[3].x = 1f;
            this.m_uvs[3].y = 1f;
            // The quad is centered on the object, so a radius of 0.5 gives a 1 by 1 square; y
            // stays 0.
            this.m_vetices[0].x = -this.m_radius;
            this.m_vetices[0].z = -this.m_radius;
            this.m_vetices[1].x = this.m_radius;
            this.m_vetices[1].z = -this.m_radius;
            this.m_vetices[2].x = -this.m_radius;
            this.m_vetices[2].z = this.m_radius;
            this.m_vetices[3].x = this.m_radius;
            this.m_vetices[3].z = this.m_radius;
            this.m_colors[0] = this.m_shadowColor;
            this.m_colors[1] = this.m_shadowColor;
            this.m_colors[2] = this.m_shadowColor;
            this.m_colors[3] = this.m_shadowColor;
            this.m_myTransform = base.transform;
            this.m_meshFilter = base.GetComponent<MeshFilter>();
            // An existing mesh is reused and a new one is made only when none is assigned; the
            // arrays below overwrite its contents either way.
            if (null == (UnityEngine.Object)this.m_meshFilter.sharedMesh)
            {
                Mesh mesh = new UnityEngine.Mesh();
                this.m_meshFilter.sharedMesh = mesh;
            }
            this.m_meshFilter.sharedMesh.vertices = this.m_vetices;
            this.m_meshFilter.sharedMesh.uv = this.m_uvs;
            this.m_meshFilter.sharedMesh.colors = this.m_colors;
            this.m_meshFilter.sharedMesh.triangles = AtlasPiece.s_triangles;
            // Bounds are recomputed so that culling, and with it OnBecameVisible, matches the new
            // quad.
            this.m_meshFilter.sharedMesh.RecalculateBounds();
            this.m_meshFilter.sharedMesh.RecalculateNormals();
            base.enabled = false;
        }

        /// <summary>
        /// Needs Start to have assigned m_meshFilter first; called earlier, it throws.
        /// </summary>
        public void SetColor(Color color)
        {
            this.m_colors[0] = color;
            this.m_colors[1] = color;
            this.m_colors[2] = color;
            this.m_colors[3] = color;
            this.m_meshFilter.sharedMesh.colors = this.m_colors;
        }

        public void FadeIn()
        {
            // Resetting the elapsed time restarts the ramp from its beginning, even in the middle
            // of a fade.
            this.m_elapsedTime = 0f;
            base.enabled = true;
            this.m_isInverse = false;
        }

        public void FadeOut()
        {
            this.m_elapsedTime = 0f;
            base.enabled = true;
            this.m_isInverse = true;
        }

        public void Update()
        {
            // A zero delta, such as while the time scale is 0, leaves the fade paused.
            if (0f == Time.deltaTime)
            {
                return;
            }
            this.m_elapsedTime += Time.deltaTime;

            // Fraction of the lifetime used: lifeTime 2 and elapsed 0.5 give 0.25, or 0.75 when
            // fading out. A zero lifeTime gives infinity, which clamps to 1, so the fade finishes
            // at once.
            float color = Mathf.Clamp(this.m_elapsedTime / this.m_lifeTime, 0f, 1f);
            if (this.m_isInverse)
            {
                color = 1f - color;
            }
            // Only RGB change; alpha keeps whatever value m_shadowColor already holds.
            this.m_shadowColor.r = color;
            this.m_shadowColor.g = color;
            this.m_shadowColor.b = color;
            this.SetColor(this.m_shadowColor);

            // A fade-in ends at white (1) and a fade-out at black (0).
            bool isComplete = false;
            isComplete |= 1f == color && !this.m_isInverse;
            isComplete |= 0f == color && this.m_isInverse;
            if (isComplete)
            {
                base.enabled = false;
            }
        }

        public void OnBecameVisible()
        {
            // The callback is optional and is skipped when unassigned.
            if (null != this.m_renderedCallback)
            {
                this.m_renderedCallback();
            }
        }
        public Transform OwnerTransform
        {
            set
            {
                this.m_ownerTransform = value;
            }
        }
    }


}
