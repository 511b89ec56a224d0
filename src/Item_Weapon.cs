/*
 * Item subtype carrying damage, speed and power. The constructors chain: each longer overload
 * calls the shorter one, then overrides one more value.
 */
using UnityEngine;

/*
 * Item_Weapon
 * 
 * Usable items
*/
public class Item_Weapon: Item
{
    private int _damage;
    private float _speed; // 1 - the higher the faster the refire rate (0.1sec min)
    private float _power; // 1 - 0.5 max hold lets you lob the arrow higher

    /// <summary>
    /// Speed and power default to 1 here, so axes and hammers that pass only damage get 1 for both.
    /// </summary>
    public Item_Weapon (int itemID, string name, string meshname, string materialname, int damage): base(itemID, name, meshname, materialname)
    {
        _damage = damage;
        _speed = 1f;
        _power = 1f;
    }
	
    public Item_Weapon (int itemID, string name, string meshname, string materialname, int damage, float speed): this(itemID, name, meshname, materialname, damage)
	{
        _speed = speed;
		
	}
	
    /// <summary>
    /// For example, the Copper Bow (20, 0.9f, 1.1f) first gets damage 20, speed 1 and power 1, then
    /// speed 0.9, then power 1.1.
    /// </summary>
    public Item_Weapon (int itemID, string name, string meshname, string materialname, int damage, float speed, float power): this(itemID, name, meshname, materialname, damage, speed)
	{
        _power = power;
		
	}
	
    public int Damage { get { return _damage;} set { _damage = value;} }

    public float Speed { get { return _speed;} set { _speed = value;} }

    public float Power { get { return _power;} set { _power = value;} }
}
