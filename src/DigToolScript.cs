/*
 * Digs when the "AttackAnimationStart" message arrives. With the zone input it digs at the pointed
 * spot if that is within 3 units of the player; with the plain action input it digs next to the
 * player in the held direction. Dig casts a ray along +Z and acts on each hit. A separate object
 * gets an OnDig message when the held tool matches its tag. A hit on the combined level mesh
 * places a standalone block, then cuts that block's faces out of the mesh. A dig or fail sound
 * plays.
 */
using UnityEngine;
using System;

public class DigToolScript : MonoBehaviour
{
	AudioClip _dig;
	AudioClip _dig_fail;
	Transform player;
	void Start()
	{
		_dig = (AudioClip)Resources.Load("Item/Audio/dig_gravel");
		_dig_fail = (AudioClip)Resources.Load("Item/Audio/dig_fail");
		// An AudioSource is added when missing because Dig plays its sounds through audio.
		if (!audio)
		{
			gameObject.AddComponent<AudioSource>();
		}
		player = GameObject.Find("Player").transform;
	}
	void OnEnable()
	{
		// Each listener added here is removed in OnDisable, so a disabled tool ignores attack
		// animations.
		Messenger.AddListener("AttackAnimationStart", OnAttackAnimationStart);
		
	}
	void OnDisable()
	{
		Messenger.RemoveListener("AttackAnimationStart", OnAttackAnimationStart);
	}
	void OnAttackAnimationStart()
	{
		if (GameStateManager.IsGamePaused)
			return;

		Debug.Log("Dig!!!");
		bool action_zone = GameStateManager.GetInput(GameStateManager.InputButtons.ActionZone);
		bool action = GameStateManager.GetInput(GameStateManager.InputButtons.Action);
		if (action_zone)
		{
			float ZoneDistance = 3f;
			Vector3 pos = GameStateManager.GetZone(GameStateManager.InputButtons.ActionZone);
			Vector3 mouseProjectPos = Camera.mainCamera.ScreenToWorldPoint(pos);
			Vector3 Player_pos = player.position;
			// Distance is measured in the XY plane only, ignoring depth.
			float distance = Mathf.Abs(Vector2.Distance(new Vector2(mouseProjectPos.x, mouseProjectPos.y), new Vector2(Player_pos.x, Player_pos.y)));
			if (distance < ZoneDistance)
			{
				Dig(mouseProjectPos);
			}
		}
		else if (action)
		{
			AutoDig();
		}
	}
	/// <summary>
	/// Facing left, it tries the cell below-left, then left, then above-left, stopping at the first
	/// success; right mirrors this; with neither held it digs two units straight down. The -10 Z
	/// offset starts each ray behind the level so the forward ray crosses it.
	/// </summary>
	public void AutoDig()
	{
		Vector3 Player_pos = player.position;
		Debug.Log("Left:" + GameStateManager.GetInput(GameStateManager.InputButtons.Left));
		if (GameStateManager.GetInput(GameStateManager.InputButtons.Left))
		{
			if (!Dig(Player_pos + new Vector3(-1, -1, -10f)))
			{
				if (!Dig(Player_pos + new Vector3(-1, 0, -10)))
				{
					Dig(Player_pos + new Vector3(-1, 1, -10));
				}
			}
		}
		else if (GameStateManager.GetInput(GameStateManager.InputButtons.Right))
		{
			if (!Dig(Player_pos + new Vector3(1, -1, -10)))
			{
				if (!Dig(Player_pos + new Vector3(1, 0, -10)))
				{
					Dig(Player_pos + new Vector3(1, 1, -10));
				}
			}
		}
		else
		{
			Dig(Player_pos + new Vector3(0, -2, -10));
		}
	}


	/// <summary>
	/// RaycastAll returns every collider along the ray, so one call can dig several targets;
	/// success becomes true if any hit is dug.
	/// </summary>
	public bool Dig(Vector3 digPos)
	{
		Ray r = new Ray(digPos, Vector3.forward);

		bool success = false;
		Item currentItem = PlayerData.Instance.ActiveItem;
        RaycastHit[] hits = Physics.RaycastAll(r);
        Debug.Log("Dig Hits: " + hits.Length + " digPos: " + digPos);
		for (int i = 0; i < hits.Length; i++)
        {
			RaycastHit hit = hits[i];

			if (hit.transform.name != "CombinedMesh")
			{
				GameObject target = hit.transform.gameObject;
				if (target && target.tag != "Player")
				{
					// The damage starts at 1 and is replaced by the held dig tool's or weapon's
					// Damage.
					int damage = 1;
					if (currentItem is Item_DigTool)
					{
						damage = ((Item_DigTool)currentItem).Damage;
					}
					if (currentItem is Item_Weapon)
					{
						damage = ((Item_Weapon)currentItem).Damage;
					}
					Debug.Log("ItemMesh: " + currentItem.MeshName + " Sending Dig Message to: " + target.name + " at position: " + target.transform.position + " Damage: " + damage + " Tag: " + target.tag);
					// Only these tool-mesh and tag pairs are dug: hammer on Wall, axe on Wood,
					// pickaxe on Block, Trap or SaveItemChest.
					if (currentItem.MeshName == "hammer" && target.tag == "Wall" ||
						currentItem.MeshName == "axe" && target.tag == "Wood" ||
						currentItem.MeshName == "pickaxe" && target.tag == "Block" ||
						currentItem.MeshName == "pickaxe" && target.tag == "Trap" ||
						currentItem.MeshName == "pickaxe" && target.tag == "SaveItemChest")
					{
						if (target.tag == "SaveItemChest")
						{
							if (target.GetComponent<Chest>())
							{
								Debug.Log("Chest");
								// A chest that still holds items stops the whole dig at once with
								// the fail sound, and any later hits are skipped.
								if (!target.GetComponent<Chest>().IsEmpty)
								{
									success = false;
									audio.clip = _dig_fail;
									audio.Play();
									return success;
								}
							}
						}
						target.SendMessage("OnDig", damage, SendMessageOptions.DontRequireReceiver);
						success = true;
					}
				}
			}
			else
			{
				// A standalone block is placed at the dig position first, then its faces are
				// removed from the combined mesh.
				PlaceBlock(digPos, hit.transform.parent);
				DigMesh(hit);
				success = true;
			}
		}
		if (success)
		{
			audio.clip = _dig;
			audio.Play();
		}
		return success;
	}
	bool DigCheck()
	{
		return true;
	}
	public void PlaceBlock(Vector3 placePos, Transform blockparent)
	{
		// A parent named "X_Parent" gives the item name "X"; a parent name without "_Parent"
		// places nothing.
		string blockparentName = blockparent.name;
		int digIndex = blockparentName.IndexOf("_Parent");
		if (digIndex != -1)
		{
			blockparentName = blockparentName.Substring(0, digIndex);
			Debug.Log("PlaceBlock:" + blockparentName);
			// The position is rounded to the integer grid, and the two-argument Vector3 leaves Z
			// at 0.
			Transform newBlock = Items.instance.GetItemByName(blockparentName).InstantiateBlock(
				new Vector3(
					Mathf.RoundToInt(placePos.x),
					Mathf.RoundToInt(placePos.y)
				)).transform;
			newBlock.parent = blockparent;
		}

	}
	void DigMesh(RaycastHit hit)
	{
		// Each block is assumed to be 24 contiguous vertices (6 faces x 4) and 36 contiguous
		// triangle indices (6 x 2 x 3). Example: triangleIndex 40 gives hitVertIndex 120, so the
		// triangles to remove are 108 to 143; if tris[120] is 82, the vertices to remove are 72 to
		// 95.
		MeshCollider collider = (MeshCollider)hit.collider;
		Mesh mesh = collider.sharedMesh;
		Vector3[] verts = mesh.vertices;
		int[] tris = mesh.triangles;
		Vector2[] uv = mesh.uv;

		int quadVertCount = 24;
		int hitVertIndex = hit.triangleIndex * 3;

		int triOffSet = tris[hitVertIndex];

		int quadStartIndex = (triOffSet / quadVertCount) * quadVertCount;
		int quadEndIndex = quadStartIndex + quadVertCount;
		int quadTriVertCount = 36;
		int trisStartIndex = (hitVertIndex / quadTriVertCount) * quadTriVertCount;

		int trisEndIndex = trisStartIndex + quadTriVertCount;


		Vector2[] newUVs = new Vector2[verts.Length - quadVertCount];
		Array.Copy(uv, newUVs, quadStartIndex);
		Array.Copy(uv, quadEndIndex, newUVs, quadStartIndex, verts.Length - quadEndIndex);

		// repopulate vertices...
		Vector3[] newVerts = new Vector3[verts.Length - quadVertCount];
		int j = 0;
		//Remove 
		for (int i = 0; i < verts.Length; i++)
		{
			if (i < quadStartIndex || i >= quadEndIndex)
			{
				newVerts[j] = verts[i];
				j++;
			}
		}
		int[] newTri = new int[tris.Length - quadTriVertCount];
		int copyIndex = 0;

		for (int i = 0; i < tris.Length; i++)
		{
			if (i < trisStartIndex)
			{
				newTri[copyIndex] = tris[i];
				copyIndex++;
			}
			else if (i >= trisEndIndex)
			{
				// Vertices after the removed block shift down by 24, so triangle indices past it
				// are lowered by the same amount.
				newTri[copyIndex] = tris[i] - quadVertCount;
				copyIndex++;
			}
		}
		mesh.Clear();
		mesh.vertices = newVerts;
		mesh.triangles = newTri;
		mesh.uv = newUVs;
		mesh.RecalculateNormals();
		mesh.RecalculateBounds();
		// Clearing sharedMesh and assigning it again makes the collider rebuild from the edited
		// mesh.
		collider.sharedMesh = null;
		collider.sharedMesh = mesh;
	}
}
