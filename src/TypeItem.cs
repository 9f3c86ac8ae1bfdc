/// <summary>
/// Item kinds, with none as the default value 0.
/// </summary>
public enum TypeItem { none, weapon, food, health, clothes, coin, defibrillator }
