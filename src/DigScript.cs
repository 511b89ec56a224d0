/*
 * Lowers a block's health on each dig and shows the damage by fading material alpha or stepping
 * through a four-frame crack texture, on its own renderer or else a child MeshRenderer. When
 * health first reaches zero it sends OnNoHealth and clears the block's map cell.
 */
using UnityEngine;

public class DigScript : MonoBehaviour {
	protected int health;
	public int MaxHealth;
	public int Health{
		get
		{
			return health;
		}
	}
	public bool UseFade = false;

	private Transform thisTransform;
	bool bNoHealthSent = false;
	int numFrames = 4;
	// Use this for initialization
	void Start () {
		thisTransform = transform;
		health = MaxHealth;
		bNoHealthSent = false;
	}
	
	void OnDig(int damage)
	{
		health -= damage;
		Debug.Log("BlockHealth: " + Health +"Damage: "+damage );

		float _size = 1f/numFrames;
		// The frame index rises as health falls; with MaxHealth 8, health 8 gives 4-4-1=-1, health
		// 6 gives 4-3-1=0, and health 1 gives 4-0-1=3.
		int _offset = numFrames-(int)(Health * ((float)numFrames/MaxHealth))-1;
		
		if(renderer){
			if(UseFade){
				Color c = renderer.material.color;
				c.a = (float)Health/MaxHealth;
				renderer.material.color = c;
				Debug.Log("ColorAlpha:" + renderer.material.color.a);
			}else{
				renderer.material.mainTexture =(Texture) Resources.Load("Textures/cracks");
				renderer.material.mainTextureScale = new Vector2(_size,1f);
				renderer.material.mainTextureOffset = new Vector2(_offset* _size,0);
			}
		}else{
			Debug.Log("No renderer");
			MeshRenderer meshRenderer = GetComponentInChildren<MeshRenderer>();
			if(meshRenderer){
				if(UseFade){
					Color c = meshRenderer.material.color;
					c.a = (float)Health/MaxHealth;
					meshRenderer.material.color = c;
					Debug.Log("ColorAlpha:" + meshRenderer.material.color.a);
				}else{
					// The crack material is added as a second slot only once; later digs just move
					// its offset.
					if(meshRenderer.materials.Length==1){

						Material [] mats = new Material[2];
						mats[0] = meshRenderer.material;
						mats[1]= (Material)Resources.Load("Materials/matCracks");
						meshRenderer.materials=mats;
						meshRenderer.materials[1].mainTextureScale = new Vector2(_size,1f);

					}
					meshRenderer.materials[1].mainTextureOffset = new Vector2(_offset*_size,0);
				}
			}
		}
		
		if(Health <= 0 && !bNoHealthSent){
			bNoHealthSent = true;
			gameObject.SendMessage("OnNoHealth");
			
			WorldData.UpdateMap(thisTransform.position,null);
		}
		
	}
	
	
}
