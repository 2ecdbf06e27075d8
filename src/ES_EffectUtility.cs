/*
 * Adds optional material effects to this object. When use_UVScroll is set it scrolls the _MainTex
 * offset each frame, and when useAlphaWink is set it pulses the alpha. After lifeTime seconds it
 * removes only this component, unless lifeTime is -1. Both effects need hasMat, because only then
 * is the material fetched.
 */
using UnityEngine;
using System.Collections;

public class ES_EffectUtility : MonoBehaviour
{
	public float lifeTime = 1.0f;
	
	public bool hasMat;
	public bool use_UVScroll;
	public Vector2 uvSpeed = new Vector2(0.1f, 0.1f);
	public bool useAlphaWink;
	public Vector2 winkMinMax = new Vector2(0, 1);
	public float winkSpeed = 1.0f;
	
	Material mat;
	Color defColor;
	
	IEnumerator Start () 
	{
		if(hasMat) 
		{
			mat = gameObject.renderer.material;
			defColor = mat.color;
		}

		if(useAlphaWink) 
		{
			StartCoroutine(WinkAlpha());
		}
		
		if(lifeTime != -1) 
		{
			yield return new WaitForSeconds(lifeTime);
			Destroy(this);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(use_UVScroll) 
		{
			mat.SetTextureOffset("_MainTex", new Vector2(
				mat.GetTextureOffset("_MainTex").x + uvSpeed.x * Time.deltaTime,
				mat.GetTextureOffset("_MainTex").y + uvSpeed.y * Time.deltaTime));
		}
	}
	
	IEnumerator WinkAlpha() 
	{
		float counter = 0;
		
		while(true) 
		{
			counter += Time.deltaTime;
			
			// Alpha is winkMinMax.x + |sin(counter·winkSpeed degrees)|·winkMinMax.y, so y is the
			// swing added to x. Example: winkSpeed 90 repeats every 2 s.
			mat.color = new Vector4(defColor.r, defColor.g, defColor.b, winkMinMax.x 
					 				+ Mathf.Abs(Mathf.Sin(counter * winkSpeed * Mathf.Deg2Rad)) 
									* winkMinMax.y);
			
			yield return null;
		}
	}
}
