/*
 * On Start, puts the TextMesh font's texture on this renderer's own material instance, so the
 * renderer shows the font glyphs.
 */
using UnityEngine;

public class TextMeshNormals : MonoBehaviour
{
    private TextMesh textMesh;

     void Start()
    {
        textMesh = transform.GetComponent<TextMesh>();
        this.GetComponent<Renderer>().material.mainTexture = textMesh.font.material.mainTexture; ;
    }
}
