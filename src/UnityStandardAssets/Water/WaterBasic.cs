/*
 * Each frame, in both edit and play mode, scrolls the water material's wave offset. The offset is
 * WaveSpeed times Time.time/20 times _WaveScale, and each component is wrapped into the range [0,
 * 15). The result is written to the shared material, so every renderer using that material is
 * affected.
 */
using UnityEngine;
using ModTool.Interface;

namespace UnityStandardAssets.Water
{
	[ExecuteInEditMode]
    public class WaterBasic : ModBehaviour
    {
        void Update()
        {
            Renderer renderer = GetComponent<Renderer>();
            if (!renderer) return;

            Material mat = renderer.sharedMaterial;
            if (!mat) return;

            Vector4 waveSpeed = mat.GetVector("WaveSpeed");
            float waveScale = mat.GetFloat("_WaveScale");

            float t = (Time.time / 20.0f);
			
            Vector4 offset4 = waveSpeed * (t * waveScale);
            // Wrapping keeps the values small as time grows, e.g. a component of 31 becomes 1.
            Vector4 offsetClamped = new Vector4(Mathf.Repeat(offset4.x, 15.0f),
                                                Mathf.Repeat(offset4.y, 15.0f),
                                                Mathf.Repeat(offset4.z, 15.0f),
                                                Mathf.Repeat(offset4.w, 15.0f));
            mat.SetVector("_WaveOffset", offsetClamped);
		}
    }
}
