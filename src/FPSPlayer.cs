using UnityEngine;

/// <summary>
/// The player's health. At 0 the level fails, which stands the soldiers down.
/// </summary>
public class FPSPlayer : MonoBehaviour
{
    public float Health = 100f;

    public void ApplyDamage(float damage, Transform attacker, bool isExplosion)
    {
        Health -= damage;
        if (Health <= 0f)
        {
            GameManager.instance.gameState = GameState.Failed;
        }
    }
}
