/*
 * Item subtype that adds a Damage value. Asset loading and all other data come from the Item
 * constructor.
 */
using UnityEngine;

/*
 * ItemDigTool
 * 
 * Usable items
*/
public class Item_DigTool: Item
{
    private int _damage;

    public Item_DigTool (int itemID, string name, string meshname, string materialname, int damage): base(itemID, name, meshname, materialname)
    {
        _damage = damage;
    }

    public int Damage { get { return _damage;} set { _damage = value;} }
}
