// Stand-in for the engine's renderers, materials, textures and animators; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        public Texture2D(int p_iWidth, int p_iHeight)
        {
            width = p_iWidth;
            height = p_iHeight;
        }

        public int width { get; }
        public int height { get; }
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> m_kFloats = new Dictionary<string, float>();
        private readonly Dictionary<string, Texture> m_kTextures = new Dictionary<string, Texture>();

        public Material()
        {
        }

        public Material(Material p_kSource)
        {
            m_kFloats = new Dictionary<string, float>(p_kSource.m_kFloats);
            m_kTextures = new Dictionary<string, Texture>(p_kSource.m_kTextures);
        }

        public void SetFloat(string p_kName, float p_fValue) { m_kFloats[p_kName] = p_fValue; }
        public float GetFloat(string p_kName) { return m_kFloats.TryGetValue(p_kName, out float fValue) ? fValue : 0; }
        public void SetTexture(string p_kName, Texture p_kValue) { m_kTextures[p_kName] = p_kValue; }
        public Texture GetTexture(string p_kName) { return m_kTextures.TryGetValue(p_kName, out Texture kValue) ? kValue : null; }
    }

    /// <summary>
    /// The material property returns the same instance each time, whereas Unity's material getter
    /// first gives the renderer its own copy of the shared material.
    /// </summary>
    public class Renderer : Component
    {
        // One material a renderer.
        [field: SerializeField]
        public Material material { get; set; } = new Material();
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, bool> m_kBools = new Dictionary<string, bool>();

        public void SetBool(string p_kName, bool p_bValue) { m_kBools[p_kName] = p_bValue; }
        public bool GetBool(string p_kName) { return m_kBools.TryGetValue(p_kName, out bool bValue) && bValue; }
    }
}
