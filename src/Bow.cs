/*
 * Fires arrow prefabs while the action zone is held, scaling reload time and launch force by how
 * far the touch lies from screen centre and by the stats of the Item_Weapon found under this
 * object's name. A timer accumulates every frame and is reset on release and after each shot.
 */
using UnityEngine;

public class Bow : MonoBehaviour {
	public Transform projectilePrefab;
	float ReloadTimeMin = 0.5f;
	float ForceMin = 500;
	public float Distance;
	float Force;
	float ReloadTime;
	float ReloadTimer;
	
	Transform thisTransform;
	Transform projectileSpawn;
	private AudioClip _sound;

	private Item_Weapon item_weapon;
	

	// Use this for initialization
	void Start () {
		thisTransform = transform;	
		projectileSpawn = thisTransform.FindChild("projectileSpawn");
		ReloadTime = ReloadTimeMin;
		Force = ForceMin;
		ResetReloadTimer();

		_sound = (AudioClip)Resources.Load("Item/Audio/bow_shoot");
		if(!audio){
			gameObject.AddComponent<AudioSource>();
		}	

		item_weapon = (Item_Weapon) Items.instance.GetItemByName(transform.name);
	}

	void Update () {
		bool bSpawn = GameStateManager.GetInput(GameStateManager.InputButtons.ActionZone);
		if(bSpawn)
		{
			Vector3 zoneSpawn = Camera.mainCamera.ScreenToViewportPoint(GameStateManager.GetZone(GameStateManager.InputButtons.ActionZone));
			// Distance is in viewport units, so the centre gives 0 and a corner about 0.71; e.g.
			// 0.5 gives reload (0.5+1)*Speed and force (500+500)*Power.
			Distance = Vector3.Distance(zoneSpawn,new Vector3(0.5f, 0.5f ,zoneSpawn.z));
			ReloadTime =  (ReloadTimeMin + Distance*2) * item_weapon.Speed;
			Force = (ForceMin + Distance*1000) * item_weapon.Power;
		}else{
			ResetReloadTimer();
		}

		//Spawn projectiles	
		ReloadTimer+= Time.deltaTime;
		if ( bSpawn && ReloadTimer>=ReloadTime){
			Transform arrow = (Transform)Instantiate(projectilePrefab, projectileSpawn.position, projectileSpawn.rotation);
			arrow.rigidbody.AddRelativeForce(Vector3.forward * Force);
			ResetReloadTimer();
			audio.clip = _sound;
			audio.Play();
		}
		
	}
	void ResetReloadTimer(){
		ReloadTimer = 0f;
	}
}
