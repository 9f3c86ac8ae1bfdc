/*
 * Defines one item type as an editor asset, with fields grouped for weapons, food and clothes, and
 * builds display text and runtime FastItem instances from it.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DataItem", menuName = "Item")]
[System.Serializable]
public class ItemScriptableObject : ScriptableObject {
    public new string name = "Name item";
    public string info = "Information";

    public int id;
    public int price;
    public int probability = 50;
    public Sprite sprite;
    public float weigth;
    public GameObject prefab;

    public TypeItem type;

    //order item
    public bool combine = false;
    public TypeWeapon typeWeapon;

    public WeaponSetting settingWeapon;

    public float addHealth;
    public float addFood;
    public float addWater;

    //clothes
    public TypeClothes typeClothes;
    public int indexClothes;
    public int maxWeight;

    public float armor;

    public string getInfo() {
        var s = string.Empty;

        // Only weapon, food and clothes produce text, and any other type returns the empty string.
        // A weapon with damage min 5 and max 10 gives "Damage: 5 - 10". The food lines are
        // separated by newline characters.
        switch (type) {
            case TypeItem.weapon:
                s = string.Format("Damage: {0} - {1}", settingWeapon.damage.min, settingWeapon.damage.max);
                break;
            case TypeItem.food:
                s = string.Format("Health +: {0} \n Food +: {1} \n Water +: {2}", addHealth, addFood, addWater);
                break;
            case TypeItem.clothes:
                s = string.Format("Armor: {0}", armor);
                break;
        }
        return s;
    }

    public FastItem GetFastItem() {
        return new FastItem(this);
    }
}
