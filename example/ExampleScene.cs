/*
 * Builds, in code, the prefabs that the game's scripts load from Resources and the scene they run
 * in, then lays out the world. Build's order matters. The resets clear what an earlier Build left
 * behind. The prefabs are made while Engine.Assets is true, so they stay out of the scene.
 * BuildScene runs inside Engine.Load, so the scene's scripts wake only once every object exists.
 * BuildWorld comes last, after Load has woken those scripts, since Place reaches the item table
 * through Items.instance.
 */
using UnityEngine;

/// <summary>
/// The host's part: the prefabs that the scripts load from Resources and the scene that Unity
/// would load, built in code. The tests build this very scene.
/// </summary>
public static class ExampleScene
{
	public static readonly string[] MeshNames = { "null", "block", "Tree", "platform", "door", "table", "catbowl", "chest", "ore", "wall", "pickaxe", "axe", "hammer", "bow", "trap_spring", "trap_spike" };

	/// <summary>Clears the stand-in engine and the game's static state, then builds the prefabs and the scene.</summary>
	public static void Build()
	{
		// Engine.Reset empties the scene, Resources, time and input but does not touch
		// GameStateManager, so its flags are reset separately and a second Build starts from the
		// same state.
		Engine.Reset();
		GameStateManager.ResetInputs();
		GameStateManager.InventoryOpen = false;
		GameStateManager.Dragging = false;
		// While Engine.Assets is true, new GameObjects stay out of the scene and their scripts are
		// never registered, so prefabs get no Awake or frame messages; it must be false again
		// before Load.
		Engine.Assets = true;
		BuildPrefabs();
		Engine.Assets = false;
		// Load holds back Awake and OnEnable until BuildScene returns, so each scene script sees
		// the others and the values set by Add's setup, whatever the creation order.
		Engine.Load(BuildScene);
		BuildWorld();
	}

	/// <summary>
	/// The setup action runs after AddComponent returns: that is before Awake inside Engine.Load,
	/// but on a live object made outside Load, Awake has already run by then.
	/// </summary>
	static T Add<T>(GameObject go, System.Action<T> setup = null) where T : Component
	{
		T c = go.AddComponent<T>();
		if (setup != null) setup(c);
		return c;
	}

	static GameObject Make(string name, Vector3 position, Transform parent = null, string tag = "Untagged")
	{
		GameObject go = new GameObject(name);
		go.tag = tag;
		go.transform.position = position;
		go.transform.parent = parent;
		return go;
	}

	static BoxCollider Box(GameObject go, Vector3 size, bool trigger = false)
	{
		return Add<BoxCollider>(go, c => { c.size = size; c.isTrigger = trigger; });
	}

	static void BuildPrefabs()
	{
		Resources.assets["Materials/matCracks"] = new Material();

		GameObject arrow = Make("arrow", Vector3.zero);
		Add<Rigidbody>(arrow);
		Box(arrow, Vector3.one * 0.2f, true);
		Add<Arrow>(arrow);

		foreach (string mesh in MeshNames)
		{
			Resources.assets["Item/Build/" + mesh] = BuildBlock(mesh);

			// Held items and dropped loot.
			GameObject item = Make(mesh, Vector3.zero, null, "Loot");
			// A trigger, so Lootable's OnTriggerEnter fires when the player's Body child touches a
			// dropped item.
			Box(item, Vector3.one * 0.5f, true);
			Add<MeshRenderer>(item);
			Add<Lootable>(item);
			Add<AudioSource>(item);
			// Only the three tools get DigToolScript and only the bow gets Bow; every other name,
			// such as door or chest, gets BuildToolScript.
			if (mesh == "pickaxe" || mesh == "axe" || mesh == "hammer")
				Add<DigToolScript>(item);
			else if (mesh == "bow")
			{
				Make("projectileSpawn", new Vector3(0.5f, 0, 0), item.transform).transform.rotation = Quaternion.LookRotation(Vector3.right);
				Add<Bow>(item, b => b.projectilePrefab = arrow.transform);
			}
			else
				Add<BuildToolScript>(item);
			Resources.assets["Item/Mesh/" + mesh] = item;
		}

		// Faces right, toward the player from where the world places it.
		GameObject ebony = Make("Ebony", new Vector3(0, 1.5f, 0), null, "Enemy");
		ebony.transform.rotation = Quaternion.LookRotation(Vector3.right);
		Make("BloodParticles", ebony.transform.position, ebony.transform).AddComponent<ParticleEmitter>();
		// arm_R_0 sits under Armature, two levels down, so Transform.Find on the enemy does not
		// reach it; Utility.SearchHierarchyForBone does.
		Make("arm_R_0", ebony.transform.position + new Vector3(0.3f, 0.5f, 0), Make("Armature", ebony.transform.position, ebony.transform).transform);
		Add<CharacterController>(ebony, c => c.radius = 0.4f);
		Add<Animation>(ebony);
		Add<AudioSource>(ebony);
		Add<EnemyAI>(ebony);
		Add<DamageScript>(ebony, d => d.MaxHealth = 30);
		Resources.assets["Ebony"] = ebony;
		Resources.assets["EbonyDead"] = Make("EbonyDead", Vector3.zero);

		GameObject damageText = Make("DamageText", Vector3.zero);
		Add<GUIText>(damageText);
		Add<DamageText>(damageText, d => d.fadeDuration = 1f);
		Resources.assets["DamageText"] = damageText;
	}

	/// <summary>A build block: a box collider, a renderer, DigScript and SpawnBuildItem, tagged by kind.</summary>
	static GameObject BuildBlock(string mesh)
	{
		// For example, trap_spike gives Trap, Tree gives Wood, and ore or any other unlisted name
		// gives Block.
		string tag = mesh == "wall" ? "Wall" : mesh == "Tree" ? "Wood" : mesh.StartsWith("trap_") ? "Trap" : mesh == "chest" ? "SaveItemChest" : "Block";
		GameObject block = Make(mesh, Vector3.zero, null, tag);
		BoxCollider box = Box(block, mesh == "door" ? new Vector3(1, 3, 1) : Vector3.one, mesh == "chest" || mesh == "door");
		// The tree's renderer sits on a child, as Item.ItemBuildBlock allows.
		if (mesh == "Tree")
			Make("trunk", Vector3.zero, block.transform).AddComponent<MeshRenderer>();
		else
			Add<MeshRenderer>(block);
		Add<DigScript>(block, d => d.MaxHealth = 30);
		Add<SpawnBuildItem>(block);
		if (mesh == "chest" || mesh == "door")
		{
			Add<Animation>(block);
			Add<AudioSource>(block);
		}
		if (mesh == "chest")
			Add<Chest>(block);
		if (mesh == "door")
		{
			// Besides this solid child copying the 1×3×1 size, a 3×3×1 trigger reaches one cell to
			// each side of the door and carries Door with its own AudioSource.
			Box(Make("boxcollider", Vector3.zero, block.transform), box.size);
			GameObject trigger = Make("trigger", Vector3.zero, block.transform);
			Box(trigger, new Vector3(3, 3, 1), true);
			Add<AudioSource>(trigger);
			Add<Door>(trigger);
		}
		return block;
	}

	static GUITexture HudTexture(string name, Vector3 anchor, Rect inset)
	{
		return Add<GUITexture>(Make(name, anchor), t => t.pixelInset = inset);
	}

	static void BuildScene()
	{
		GameObject cameraObject = Make("Main Camera", new Vector3(0, 2, -10), null, "MainCamera");
		Add<Camera>(cameraObject, c => c.orthographicSize = 5);
		Add<AudioSource>(cameraObject);
		Add<GameManager>(cameraObject);

		Add<Items>(Make("Items", Vector3.zero));

		HudTexture("HealthBar", new Vector3(0, 1), new Rect(0, -130, 200, 40));
		HudTexture("LeftButton", Vector3.zero, new Rect());
		HudTexture("RightButton", Vector3.zero, new Rect());
		HudTexture("DownButton", Vector3.right, new Rect());
		HudTexture("JumpButton", Vector3.right, new Rect());
		HudTexture("ActionButton", Vector3.right, new Rect());
		HudTexture("InventoryButton", Vector3.up, new Rect());
		HudTexture("PauseButton", Vector3.up, new Rect());
		Add<GUIText>(Make("PlayerDeadMessage", new Vector3(0.5f, 0.5f)), t => { t.text = "You died"; t.enabled = false; });

		GameObject player = Make("Player", new Vector3(0, 1.5f, 0), null, "Player");
		// The child must keep the name Body, because Lootable loots only on contact with a
		// collider of that name.
		Box(Make("Body", player.transform.position, player.transform, "Player"), new Vector3(0.7f, 1.8f, 0.7f));
		Make("PlayerHand_R", player.transform.position + new Vector3(0.6f, 0, 0), player.transform).transform.rotation = Quaternion.LookRotation(Vector3.right);
		// Touches a block in the player's way at foot level, on either side.
		GameObject autoJump = Make("AutoJump", player.transform.position + new Vector3(0, -0.6f, 0), player.transform, "Player");
		// The box is 1.6 wide and reaches 0.8 to each side, past the 0.4 radius. It is centred at
		// y 0.9 at the start and is 0.5 tall, so it spans y 0.65 to 1.15, overlapping a unit block
		// at y 1.
		Box(autoJump, new Vector3(1.6f, 0.5f, 0.5f), true);
		Add<AutoJump>(autoJump);
		// Added before Player, whose RequireComponent would otherwise add a controller with the
		// default radius.
		Add<CharacterController>(player, c => c.radius = 0.4f);
		Add<Animation>(player);
		Add<Player>(player);

		PlayerData data = PlayerData.Instance;
		// PlayerData outlives Build, so it is reset here. The Adds then put one each of four items
		// in slots 0 to 3, and all ten of item 1 into slot 4.
		data.Inventory = new ItemQty[data.InventorySize];
		data.InventoryActiveSlot = 0;
		data.ActiveChest = null;
		foreach (int id in new[] { 80, 100, 110, 200 })
			data.Add(id);
		for (int i = 0; i < 10; i++)
			data.Add(1);

		GameObject hud = Make("HUD", Vector3.zero);
		Add<HUDScript>(hud);
		Add<ActionBar>(hud);
		Add<CraftingBar>(hud);
		Add<ChestBar>(hud);

		GameObject cloud = Make("Cloud", new Vector3(0, 6, 5));
		Add<RageSpline>(Make("_Cloud", cloud.transform.position, cloud.transform), s => s.points.AddRange(new[] { new Vector3(-1, 0), new Vector3(0, 1), new Vector3(1, 0), new Vector3(0, -0.5f) }));
		Add<Cloud>(cloud, c => { c.moveFreq = 1; c.xDelta = 0.5f; c.randomheadSize = new Vector2(1, 0.5f); });

		Add<DeathTrigger>(Box(Make("DeathTrigger", new Vector3(0, -6), null), new Vector3(100, 1, 10), true).gameObject);
		Add<TopBoundary>(Box(Make("TopBoundary", new Vector3(0, 7.5f), null), new Vector3(100, 1, 10)).gameObject);
	}

	/// <summary>The blocks, through Item.InstantiateBlock, and the enemy, once the scene's objects are awake.</summary>
	static void BuildWorld()
	{
		WorldData.Instance.Map.Clear();
		// WorldData is a static singleton too; ±10.5 are the outer faces of the unit floor blocks
		// at x -10 and 10.
		WorldData.Instance.LeftBound = -10.5f;
		WorldData.Instance.RightBound = 10.5f;
		Transform floor = Make("Grass Block_Parent", Vector3.zero).transform;
		for (int x = -10; x <= 10; x++)
			Place(2, new Vector3(x, 0), floor);
		Place(3, new Vector3(-8, 1), floor);
		Place(54, new Vector3(4, 1), floor);

		GameObject ebonyPrefab = (GameObject)Resources.Load("Ebony");
		// The prefab's own position is added as an offset, so the enemy appears at (-6, 1.5, 0).
		Object.Instantiate(ebonyPrefab, new Vector3(-6, 0, 0) + ebonyPrefab.transform.position, ebonyPrefab.transform.rotation);
	}

	/// <summary>A block of the item at the cell, through Item.InstantiateBlock, recorded in WorldData.</summary>
	public static GameObject Place(int itemID, Vector3 cell, Transform parent)
	{
		// itemID must name a known item, since the result is used directly.
		Item item = Items.instance.GetItemByID(itemID);
		GameObject block = item.InstantiateBlock(cell);
		block.transform.parent = parent;
		WorldData.UpdateMap(cell, item);
		return block;
	}
}
