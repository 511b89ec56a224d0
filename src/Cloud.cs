/*
 * Randomly deforms a cloud spline once on wake, then drifts the cloud right by xDelta every
 * moveFreq seconds, wrapping it to the left world bound once it passes the right one.
 */
using UnityEngine;

public class Cloud : MonoBehaviour {
	private Transform thisTransform;
	private IRageSpline rageSpline;
	public Vector2 randomheadSize;
	
	public float currentAge;
	public float nextmoveAge;
	public int moveFreq;
	public float xDelta;

	public Vector3 viewport;
	
	
	void Awake () {
		thisTransform = transform;
		currentAge =Random.Range(0f,1f);
		nextmoveAge=0;
		rageSpline = thisTransform.Find("_Cloud").GetComponent(typeof(RageSpline)) as IRageSpline;
		
		
		Reshape();
		
	}
	
	void Reshape()
	{
		for (int i = 0; i < rageSpline.GetPointCount(); i++) {
			Vector3 pt = rageSpline.GetPosition(i);
			Vector3 delta=new Vector3(Random.Range(-0.5f*randomheadSize.x, 0.5f*randomheadSize.x), Random.Range(-0.5f*randomheadSize.y, 0.5f*randomheadSize.y),0);
			rageSpline.SetPoint(i, pt+delta);
		}
		rageSpline.RefreshMesh(true, true, false);
		
	}
	
	void Update () {
		currentAge+=Time.deltaTime;
		if(currentAge >= nextmoveAge){
			// nextmoveAge advances by moveFreq instead of resetting, so after a long frame only
			// one step happens and the backlog is worked off over later frames; a moveFreq of 0
			// makes the cloud step every frame.
			nextmoveAge+=moveFreq;
			float posX = thisTransform.position.x + xDelta;
			
			if(posX > WorldData.Instance.RightBound)
				posX = WorldData.Instance.LeftBound;
			
			thisTransform.position = new Vector3(posX, 
			                                     thisTransform.position.y,
			                                     thisTransform.position.z);
		}
		
	}
}
