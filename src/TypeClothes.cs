/// <summary>
/// clothes set the carrying weight (equipment slot 0); the others are armour (slot = value + 1).
/// </summary>
public enum TypeClothes { clothes, helmet, jacket, pants, boots }
