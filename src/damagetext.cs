/*
 * Floats a GUIText upward while fading its alpha from 1 to 0 over fadeDuration seconds, then
 * destroys its object.
 */
using UnityEngine;
using System.Collections;

public class DamageText : MonoBehaviour {
	public float fadeDuration;
	Transform thisTransform;
	
	float rise = 0.17f;
	
	// Use this for initialization
	IEnumerator Start () {
		thisTransform = transform;
		yield return StartCoroutine(Fade(1f, 0f, fadeDuration));
		Destroy(gameObject);
	}
	
	// Update is called once per frame
	void Update () {
		transform.position += (rise * Vector3.up * Time.deltaTime);
	}
	
    IEnumerator Fade(float startLevel, float endLevel, float time) {
    float speed = 1.0f/time;
        // Fading a copy of the font material leaves other texts that use the same font untouched.
        Material mat = new Material(guiText.font.material);
        // While timeScale is 0, deltaTime is 0, so both the fade and the rise hold still.
        for (float t = 0.0f; t < 1.0; t+=Time.deltaTime*speed) {
	        float a = Mathf.Lerp(startLevel, endLevel, t);
    	    mat.color = new Color(guiText.font.material.color.r,
        	                       guiText.font.material.color.g,
            	                   guiText.font.material.color.b, a);
	        guiText.material = mat;
	        yield return 0;
        }
    }
}
