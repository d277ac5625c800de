/*
 * Caches one post-processing Material per shader name, creating it from Shader.Find on first
 * request. Dispose destroys every cached material and empties the cache.
 */
using System;
using System.Collections.Generic;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            // A missing shader throws ArgumentException and nothing is cached, so a later call
            // retries the lookup.
            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);

                if (shader == null)
                {
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));
                }

                // The material name keeps the text after the last slash, so A/B/Fog gives "PostFX
                // - Fog". With no slash, LastIndexOf returns -1 and the whole name is used.
                // DontSave keeps the material out of saved scenes.
                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };
                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            foreach (var mat in m_Materials.Values)
                GraphicsUtils.Destroy(mat);

            // Clearing after destroying leaves the factory usable: the next Get builds fresh
            // materials.
            m_Materials.Clear();
        }
    }
}
