/// <summary>
/// Something that takes damage; the killer is told of the kill with its score.
/// </summary>
public interface IDamage
{
    void DamageMessage(float damage, IDamage killer);
    void Killed(int score);
}
