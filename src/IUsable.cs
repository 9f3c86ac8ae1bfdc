/// <summary>
/// An object the player can use with the use button; combinable ones are pooled by GameUI.
/// </summary>
public interface IUsable
{
    void Show(bool value);
    void Use();
    bool CombineWithOther { get; set; }
}
