// Stand-in for the Unity engine's rendering types: Camera, Canvas, CanvasGroup, renderers, materials, sprites, textures, Gizmos (state only, nothing drawn).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Engine rendering components kept as plain state. Camera.main scans scene objects,
    /// WorldToScreenPoint projects with the camera's transform and the Screen size, and materials
    /// hold their values in a dictionary keyed by name.
    /// </summary>
    public class Camera : Behaviour
    {
        [SerializeField] bool m_Orthographic = true;
        [SerializeField] float m_OrthographicSize = 5;
        [SerializeField] float m_FieldOfView = 60;

        // The enabled camera tagged "MainCamera" that is active in the scene.
        public static Camera main
        {
            get
            {
                foreach (var go in EngineLoop.SceneObjects())
                    if (go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        var cam = go.GetComponent<Camera>();
                        if (cam != null && cam.enabled) return cam;
                    }
                return null;
            }
        }

        public bool orthographic { get => m_Orthographic; set => m_Orthographic = value; }
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        public float fieldOfView { get => m_FieldOfView; set => m_FieldOfView = value; }
        /// <summary>
        /// Computed once, when the camera is created, so later Screen size changes do not reach it;
        /// Unity's aspect follows the viewport until it is set.
        /// </summary>
        public float aspect { get; set; } = Screen.width / (float)Screen.height;

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 p = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfH = m_Orthographic ? m_OrthographicSize : p.z * (float)Math.Tan(m_FieldOfView * Mathf.Deg2Rad / 2);
            if (halfH == 0) halfH = 1e-6f;
            float vx = 0.5f + p.x / (2 * halfH * aspect), vy = 0.5f + p.y / (2 * halfH);
            return new Vector3(vx * Screen.width, vy * Screen.height, p.z);
        }
    }

    public class Canvas : Behaviour { }

    public class CanvasGroup : Behaviour
    {
        // Serialized as the engine names them, so a prefab can start a group hidden.
        [SerializeField] float m_Alpha = 1;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_BlocksRaycasts = true;

        public float alpha { get => m_Alpha; set => m_Alpha = value; }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
    }

    public class Renderer : Component
    {
        [NonSerialized] MaterialPropertyBlock m_Block;
        [NonSerialized] bool m_Instanced;

        public bool enabled { get; set; } = true;
        public Material sharedMaterial { get; set; }
        /// <summary>
        /// Counts as visible whenever the renderer is enabled and its object is active; Unity's
        /// isVisible is true only while some camera renders it.
        /// </summary>
        public bool isVisible => enabled && gameObject.activeInHierarchy;

        // Like the engine, the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                // The copy keeps the shared material's name unchanged; Unity names such an
                // instanced material with an " (Instance)" suffix.
                if (!m_Instanced) { sharedMaterial = sharedMaterial ? new Material(sharedMaterial) : new Material((Shader)null); m_Instanced = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; m_Instanced = true; }
        }

        public void GetPropertyBlock(MaterialPropertyBlock dest)
        {
            dest.m_Colors.Clear();
            if (m_Block != null) foreach (var kv in m_Block.m_Colors) dest.m_Colors[kv.Key] = kv.Value;
        }

        public void SetPropertyBlock(MaterialPropertyBlock properties)
        {
            m_Block = new MaterialPropertyBlock();
            if (properties != null) foreach (var kv in properties.m_Colors) m_Block.m_Colors[kv.Key] = kv.Value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class TrailRenderer : Renderer
    {
        public float startWidth { get; set; } = 1;
        public float endWidth { get; set; } = 1;
    }

    public class Shader : Object { }

    public class Material : Object
    {
        [NonSerialized] internal Dictionary<string, object> m_Values = new Dictionary<string, object>();

        internal Material() { }
        /// <summary>
        /// The shader argument is ignored and no shader is stored, unlike Unity, where the material
        /// keeps its shader and that shader's default property values.
        /// </summary>
        public Material(Shader shader) { }
        public Material(Material source) { name = source.name; m_Values = new Dictionary<string, object>(source.m_Values); }

        internal override Object CloneAsset() => new Material(this);

        /// <summary>
        /// A property that was never set reads as default here (zero color and float, null
        /// texture); Unity would return the shader's default for it.
        /// </summary>
        T Get<T>(string key) => m_Values.TryGetValue(key, out var v) && v is T t ? t : default;

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Color GetColor(string name) => Get<Color>(name);
        public void SetColor(string name, Color value) => m_Values[name] = value;
        public void SetFloat(string name, float value) => m_Values[name] = value;
        public float GetFloat(string name) => Get<float>(name);
        public Texture GetTexture(string name) => Get<Texture>(name);
        public void SetTexture(string name, Texture value) => m_Values[name] = value;
        public void SetTextureOffset(string name, Vector2 value) => m_Values[name + "_ST.offset"] = value;
        public void SetTextureScale(string name, Vector2 value) => m_Values[name + "_ST.scale"] = value;
    }

    public sealed class MaterialPropertyBlock
    {
        internal readonly Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();
        public void SetColor(string name, Color value) => m_Colors[name] = value;
    }

    public class Texture : Object { }
    public class Texture2D : Texture { }
    public class Sprite : Object { }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;
        public static void DrawWireSphere(Vector3 center, float radius) { }
    }
}
