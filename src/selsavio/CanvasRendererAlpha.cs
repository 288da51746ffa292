/*
 * Forces the sibling CanvasRenderer's alpha and colour to the two public fields every frame, in
 * play mode and in the editor.
 */
using UnityEngine;
using UnityEngine.UI;

namespace selsavio
{
    [ExecuteInEditMode, AddComponentMenu("GK/UI/CanvasRendererAlpha")]
    public class CanvasRendererAlpha : MonoBehaviour
    {
        private CanvasRenderer canvasRenderer;

        public float alpha = 1;
        public Color color = Color.white;

        // Use this for initialization
        void Awake()
        {
            // In play mode the renderer is looked up once, and without one the component removes
            // itself, so LateUpdate never meets a null reference.
            if (Application.isPlaying)
            {
                canvasRenderer = GetComponent<CanvasRenderer>();
                if (canvasRenderer == null) { Destroy(this); }
            }
        }

        // Update is called once per frame
        void LateUpdate()
        {
            // Outside play mode Awake skips the lookup, so the renderer is fetched each frame and
            // a missing one is skipped.
            if (Application.isPlaying == false)
            {
                canvasRenderer = GetComponent<CanvasRenderer>();
                if (canvasRenderer == null) { return; }
            }

            canvasRenderer.SetColor(color);
            canvasRenderer.SetAlpha(alpha);
        }
    }
}
