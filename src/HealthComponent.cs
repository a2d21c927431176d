using UnityEngine;

/// <summary>
/// The health and frost levels of the player.
/// </summary>
public class HealthComponent
{
    public EntityPlayer Player { get; private set; }
    private float health = 1.0f;
    private float frost = 0.0f;

    public HealthComponent(EntityPlayer player)
    {
        this.Player = player;
    }

    /// <summary>
    /// Gets and sets the players health. Keeps it clamped between 0.0 and 1.0.
    /// Updates the UI if its available.
    /// </summary>
    public float Health
    {
        get => this.health;
        set
        {
            // Clamped to 0 to 1. The client bar is updated with the clamped value.
            this.health = Mathf.Clamp01(value);
            if (Player is EntityPlayerClient client)
                client.HealthBar[DisplayHealth.BarType.Health].Fill = this.health;
        }
    }

    /// <summary>
    /// Gets and sets the players frost level from 0.0 to the players health.
    /// </summary>
    public float Frost
    {
        get => this.frost;
        set
        {
            // The upper bound is the health at the time frost is set.
            this.frost = Mathf.Clamp(value, 0f, this.Health);
            if (Player is EntityPlayerClient client)
                client.HealthBar[DisplayHealth.BarType.Frost].Fill = this.frost;
        }
    }
}
