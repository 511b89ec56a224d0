/*
 * Places the player's active item as a block when an attack animation starts and the action zone
 * is touched within 3 units of the player. A listener registered in OnEnable runs the check, a
 * coroutine does the placement, and the building flag blocks overlapping builds until a frame
 * after each attempt. Nothing is built while paused or while a Lootable here has looting enabled.
 */
using UnityEngine;
using System.Collections;

public class BuildToolScript : MonoBehaviour {
	bool building = false;
	Lootable lootable;
	private AudioClip _hammer;

	// Use this for initialization
	void Start () {
		lootable = GetComponent<Lootable>();
		if(lootable)
		 {
			Debug.Log("Enable looting");
		}

		_hammer = (AudioClip)Resources.Load("Item/Audio/hammer");
		if(!audio){
			gameObject.AddComponent<AudioSource>();

		}	
	}

	void OnEnable()
	{
		Messenger.AddListener("AttackAnimationStart", OnAttackAnimationStart);
	}
	void OnDisable(){
		Messenger.RemoveListener("AttackAnimationStart", OnAttackAnimationStart);
	}
	void OnAttackAnimationStart()
	{
		if(GameStateManager.IsGamePaused)
			return;

		if(lootable && lootable.LootingEnabled)
			return;

		bool mouseInput = GameStateManager.GetInput(GameStateManager.InputButtons.ActionZone);

		if (mouseInput) {
			Vector3 zonePos = GameStateManager.GetZone(GameStateManager.InputButtons.ActionZone);
			Vector3 buildPos = Camera.mainCamera.ScreenToWorldPoint(zonePos);
			
			Vector3 playerPos = GameObject.Find("Player").transform.position;
			// Only x and y are compared, so the depth returned by ScreenToWorldPoint does not
			// affect reach.
			float distance = Mathf.Abs(Vector2.Distance(new Vector2(buildPos.x,buildPos.y), new Vector2(playerPos.x,playerPos.y)));
			if( distance<3 && PlayerData.Instance.ActiveItem!=null	)
			{
				BuildCo(buildPos);
			}
		}
	}
	
	void BuildCo(Vector3 blockpos)
	{
		if(!building  && PlayerData.Instance.ActiveItem!=null)
			StartCoroutine(Build(blockpos, PlayerData.Instance.ActiveItem));
	}

	IEnumerator Build(Vector3 buildPos,Item item)
	{
		building = true;
		GameObject blockparent = GameObject.Find("Mud Block_Parent");
		if(!blockparent){
			blockparent = new GameObject("Mud Block_Parent");
		}
		
		if(item.BuildCheck(buildPos)){
		Debug.Log("Building at: " + buildPos);
		// The position is snapped to whole x and y with z at zero, e.g. (2.6, -1.4) becomes (3,
		// -1, 0).
		var goTemp = item.InstantiateBlock(new Vector3(Mathf.RoundToInt(buildPos.x),Mathf.RoundToInt( buildPos.y)));
		if(!goTemp)
		{
			building = false;
			yield break;
		}

		Transform bTemp = goTemp.transform;
			
		WorldData.UpdateMap(bTemp.position,item);
		audio.clip = _hammer;
		audio.Play();
			
		bTemp.parent = blockparent.transform;
		
		if(item != null)
				PlayerData.Instance.Remove(item.ItemID,1);
		}
		// Clearing the flag only after a frame stops a second message in the same frame from
		// starting another build.
		yield return null;
		building = false;
		
	}

	/// <summary>
	/// Casts a forward ray through each cell of the item's bounds and returns false if any hit
	/// carries the item's layer tag or, for Foreground items, any tag other than Wall, Player or
	/// Loot.
	/// </summary>
	private bool BuildCheck(Vector3 buildPos, Item item)
	{
		bool hit = false;
		Rect bounds = item.Bounds;
		for(int i = 0; i < bounds.height; i++)
			for(int j = 0; j < bounds.width; j++)
			{
				var rayPos = new Vector3(buildPos.x + bounds.x + j, buildPos.y + bounds.y + i,buildPos.z);
				var ray = new Ray(rayPos,Vector3.forward);
				foreach (RaycastHit hitTemp in Physics.RaycastAll(ray)) {
					if(hitTemp.transform.gameObject.tag == item.Layer || (hitTemp.transform.gameObject.tag != "Wall" && item.Layer=="Foreground" && hitTemp.transform.gameObject.tag != "Player" && hitTemp.transform.gameObject.tag != "Loot")){
						Debug.Log("hit: "+hitTemp.transform.gameObject.name + " hit tag: " + hitTemp.transform.gameObject.tag + " itemLayer: " +item.Layer);
						hit = true;
					}
				}
			}
		return (!hit);
	}
		
	
	
}
