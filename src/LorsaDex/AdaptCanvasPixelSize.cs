/*
 * Each late frame, sets this RectTransform's width to 1080 times the screen aspect ratio, so a
 * 1920x1080 screen gives 1920.
 */
using UnityEngine;

namespace LorsaDex
{
[ExecuteInEditMode]
[AddComponentMenu("LorsaDex/AdaptCanvasPixelSize")]
public class AdaptCanvasPixelSize : MonoBehaviour 
{
	RectTransform canvasRectTransform;
	
	void Awake()
	{
		canvasRectTransform = GetComponent<RectTransform>();
	}
	
	void LateUpdate()
	{
		canvasRectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, (1080.0f * Screen.width / Screen.height));
	}
}
}
