/*
 * Applies damage messages to health, plays an optional sound, broadcasts the hit, and emits blood
 * particles for 0.15 seconds.
 */
using UnityEngine;
using System.Collections;

public class DamageScript : MonoBehaviour {
	protected int health;
	public int MaxHealth;
	public int Health{
		get
		{
			return health;
		}
	}
	private Transform thisTransform;

	private ParticleEmitter peBlood;

	public AudioClip _sound;
	// Use this for initialization
	void Start () {
		thisTransform = transform;
		health = MaxHealth;
		peBlood = thisTransform.FindChild("BloodParticles").GetComponent<ParticleEmitter>();
	}
	
	void OnDamageTaken(int damage)
	{
		health -= damage;

		if(_sound)
		{
			audio.clip = _sound;
			audio.Play();
		}
		Messenger<int, DamageScript>.Broadcast("EnemyDamage",damage,this);
		// Default SendMessage options require a receiver, so Unity logs an error if nothing
		// handles OnAttacked.
		gameObject.SendMessage("OnAttacked");
		Debug.Log("EnemyHealth: " + Health +"Damage: "+damage );
		// Every hit that leaves health at or below zero sends OnNoHealth again.
		if(Health <=0)
		{
			gameObject.SendMessage("OnNoHealth");
		}
		StartCoroutine(EmitBlood());
	}

	IEnumerator EmitBlood(){
			if(peBlood){
			Debug.Log("Enemy Emit Blood");
			peBlood.emit = true;
			yield return new WaitForSeconds(.15f);
			peBlood.emit = false;
		}
	}

}
