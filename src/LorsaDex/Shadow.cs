using UnityEngine;

namespace LorsaDex
{
	[ExecuteInEditMode]
	[AddComponentMenu("LorsaDex/Shadow")]
	public class Shadow : MonoBehaviour
	{
		// Methods
		
		void		Awake()
		{
			sourceSprite = GetComponent<SpriteRenderer>();
			GetComponent();
		}
		void		Start()
		{
		}
		void		LateUpdate()
		{
			UpdateShadow();
		}
		void		GetComponent()
		{
			if (shadowSprite == null)
				shadowSprite = GetComponentInChildren<ShadowSprite>();
		}
		void		UpdateShadow()
		{
			if (shadowSprite == null)
				return;

			bool		isVisible = TryToProjectShadow();
			shadowSprite.gameObject.SetActive(isVisible);
		}
		bool		TryToProjectShadow()
		{
			if (ShadowLight.Instance == null || Background.Instance == null)
			{
				return true;
			}
				
			Light	light = ShadowLight.Instance.Light;

			// shadow's 3D projection plane (2D background position, normal back to camera)
			Vector3			backgroundPosition = Background.Instance.transform.position;
			
			Vector3			lightForward = Vector3.forward;
			if (light.type == LightType.Directional)
				lightForward = light.transform.forward;
			else
			{
				Vector3	shadowLightDirection = transform.position - light.transform.position;
				lightForward = shadowLightDirection.normalized;
			}
			
			Plane			background = new Plane(Vector3.back, backgroundPosition);
			Vector3			shadowProjection;
			Ray				ray = new Ray(transform.position, lightForward);
			float			distance;
			// Intersection with plan
			if (background.Raycast(ray, out distance))
				shadowProjection = ray.GetPoint(distance);
			else
				return false;

			if (ShadowManager.Instance != null)
				shadowProjection.z-= ShadowManager.Instance.zOffset;
		
			shadowSprite.transform.position = shadowProjection;
			
			// do shadow scale change at this step
			
			if (light.type == LightType.Directional)
				shadowSprite.transform.localScale = new Vector3(2,2,1);
			else
			{
				float	shadowLightToTransformMagnitude = (transform.position - light.transform.position).magnitude;
				float	shadowLightToProjectionMagnitude = (shadowProjection - light.transform.position).magnitude;
				
				float	scale = shadowLightToProjectionMagnitude / shadowLightToTransformMagnitude;
				
				scale*= 2;
				shadowSprite.transform.localScale = new Vector3(scale, scale, 1);
			}

			// Background color + ambient light color, depending on light strength and our color
			
			Color	ambientColor = RenderSettings.ambientLight;
			Color	backgroundColor = Background.Instance.Renderer.sharedMaterial.color;
			Color	spriteColor = ambientColor;
			
			// Apply the alpha from our sprite, the more we are visible, the darker the shadow will feels
			float	frontColorStrength = light.shadowStrength * sourceSprite.color.a;
			spriteColor = Color.Lerp(backgroundColor, ambientColor, frontColorStrength);
			// When our alpha become too low, become transparent
			float	alphaFadeTreshold = ShadowManager.Instance != null ? ShadowManager.Instance.alphaFadeTreshold : 0.1f;
			spriteColor.a = Mathf.InverseLerp(0, alphaFadeTreshold, frontColorStrength);
			shadowSprite.sprite.color = spriteColor;

			return true;
		}

		// Properties
		
		public ShadowSprite		shadowSprite;

		// States
		
		SpriteRenderer		sourceSprite;
	}
}
