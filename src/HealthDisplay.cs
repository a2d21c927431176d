using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Animates three stacked bars (current, damage taken, recoverable) by resizing their widths with
/// coroutines.
/// </summary>
public class HealthDisplay : MonoBehaviour
{
    public float CurrentHP = 0;     // Current HP of player
    public float MaxHP = 0;         // Max HP of player

    public float damagebarWaitTime = 1f;        // Waittime before damagebar shrinks (if being reduced)
    public float damagebarShrinkTime = 1f;      // the Time it takes for the damagebar to shrink
    public float healthBarChangeTime = .5f;     // Time it takes for HP and MaxHP bars to transition to their new state

    private RectTransform CurrentHPBar;     // Reference to CurrentHP bar
    private RectTransform DamageHPBar;      // Reference to DamageTaken bar
    private RectTransform MaxHPBar;         // Reference to MaxHP bar

    /// <summary>
    /// Full width of the bar, read once in Start; HP values are treated as percentages of it.
    /// </summary>
    private float totalHPBarWidth;
    private float hpbarHeight;

    private bool removingHealth;
    private bool addingHealth;
    
    /// <summary>
    /// The child objects must be named CurrentHP, DamageTaken and Recoverable, or Find returns null
    /// and this throws.
    /// </summary>
    void Start()
    {
        CurrentHPBar = transform.Find("CurrentHP").GetComponent<RectTransform>();
        DamageHPBar = transform.Find("DamageTaken").GetComponent<RectTransform>();
        MaxHPBar = transform.Find("Recoverable").GetComponent<RectTransform>();

        // The bars are resized from one shared width, so differing widths would misalign them.
        if(CurrentHPBar.rect.width != MaxHPBar.rect.width || CurrentHPBar.rect.width != DamageHPBar.rect.width)
        {
            Debug.Log("The HP Bars are different widths! There will likely be graphical UI glitches");
        }
        

        totalHPBarWidth = CurrentHPBar.sizeDelta.x;

        hpbarHeight = CurrentHPBar.sizeDelta.y;
    }

    // Update is called once per frame
    void Update ()
    {
    }

    /// <summary>
    /// Change the health bar to match the new values
    /// </summary>
    /// <param name="newHP">The new value for the HP bar</param>
    /// <param name="newMaxHP">The new value for the max HP bar</param>
    /// <param name="healthBarsOnly">If healing, damage bar doesn't follow health bar.</param>
    public void UpdateHP(int newHP, int newMaxHP, bool healthBarsOnly)
    {
        if(newHP < 0 || newMaxHP < 0)
        {
            Debug.Log("New health values are invalid, not updating display. newHP=" + newHP + ", newMaxHP=" + newMaxHP);
            return;
        }

        // Packed into one array because the string form of StartCoroutine accepts only a single
        // argument.
        var extraData = new object[] {newHP, newMaxHP, damagebarWaitTime, healthBarsOnly };

        // decreasing current health
        if (newHP < CurrentHP)
        {
            // Restarts the drop from the bars' current widths so a second hit continues smoothly.
            if(removingHealth)
            {
                // Stopping by name only works because the coroutine was started by name.
                StopCoroutine("RemoveHealth");
                StartCoroutine("RemoveHealth", extraData);
            }
            else if(addingHealth)
            {
                Debug.Log("Damage occurring during health increase occurred! Animation not implemented yet");
            }
            else
            {
                StartCoroutine("RemoveHealth", extraData);
            }
            
        }
        // increasing health
        else if(newHP > CurrentHP)
        {
            if (addingHealth)
            {
                StopCoroutine("AddHealth");
                StartCoroutine("AddHealth", extraData);
            }
            else if(removingHealth)
            {
                Debug.Log("Heal occurring during damage drop, Animation not implemented yet!");
            }
            else
            {
                StartCoroutine("AddHealth", extraData);
            }
        }
        // changing maxHP only
        else if (newMaxHP > MaxHP || newMaxHP < MaxHP)
        {

        }
        //nothing was changed
        else
        {
            Debug.Log("UpdateHP was called but values are the same as current!");
        }

        CurrentHP = newHP;
        MaxHP = newMaxHP;
    }

    /// <summary>
    /// Remove Health from the bar
    /// </summary>
    /// <param name="info">The new HP value, the new max HP value, how long to wait before decreasing damage taken, and whether only the health bars change</param>
    /// <returns></returns>
    IEnumerator RemoveHealth(object[] info)
    {
        removingHealth = true;
        int newHP = (int)info[0];
        int newMaxHP = (int)info[1];
        float orangeWaitTime = (float)info[2];
        bool hpBarsOnly = (bool)info[3];

        // For example, newHP 40 with a bar width of 200 gives a width of 80.
        float newCurrentHPBarValue = (newHP / 100.0f) * totalHPBarWidth;
        float newMaxHPBarValue = (newMaxHP / 100.0f) * totalHPBarWidth;

        float currentDiff = CurrentHPBar.sizeDelta.x - newCurrentHPBarValue;
        float maxDiff = MaxHPBar.sizeDelta.x - newMaxHPBarValue;
        float orangeDiff = DamageHPBar.sizeDelta.x - newCurrentHPBarValue; // actually currentTotal - diff

        // Decrease the Red and Yellow bars
        for (float i = healthBarChangeTime; i > 0; i -= Time.deltaTime)
        {
            // if we only want to update the hp and max hp bars.
            if (hpBarsOnly && DamageHPBar.sizeDelta.x > newCurrentHPBarValue)
            {
                DamageHPBar.sizeDelta = new Vector2(DamageHPBar.sizeDelta.x - (orangeDiff * (Time.deltaTime / damagebarShrinkTime)), hpbarHeight);
            }

            CurrentHPBar.sizeDelta = new Vector2(CurrentHPBar.sizeDelta.x - (currentDiff * (Time.deltaTime / healthBarChangeTime)), hpbarHeight);
            MaxHPBar.sizeDelta = new Vector2(MaxHPBar.sizeDelta.x - (maxDiff * (Time.deltaTime / healthBarChangeTime)), hpbarHeight);
            yield return null;
        }

        // Set the actual values of the bars
        CurrentHPBar.sizeDelta = new Vector2(newCurrentHPBarValue, hpbarHeight);
        MaxHPBar.sizeDelta = new Vector2(newMaxHPBarValue, hpbarHeight);

        if (hpBarsOnly)
            orangeWaitTime = 0;
        if (orangeWaitTime > 0)
        {
            yield return new WaitForSeconds(orangeWaitTime);
            orangeWaitTime = 0;
        }
        // Decrease the orange bar
        for (float i = damagebarShrinkTime; i > 0; i -= Time.deltaTime)
        {
            // if we only want to update the hp and max hp bars.

            // Decrease orange bar
            if (hpBarsOnly && DamageHPBar.sizeDelta.x > newCurrentHPBarValue)
                DamageHPBar.sizeDelta = new Vector2(DamageHPBar.sizeDelta.x - (orangeDiff * (Time.deltaTime / damagebarShrinkTime)), hpbarHeight);
            else
                DamageHPBar.sizeDelta = new Vector2(DamageHPBar.sizeDelta.x - (orangeDiff * (Time.deltaTime / damagebarShrinkTime)), hpbarHeight);
            

            yield return null;
        }
        // Set the actual damage bar value
        DamageHPBar.sizeDelta = CurrentHPBar.sizeDelta;
        // Cleared only on normal completion; StopCoroutine skips this, but the caller restarts at
        // once.
        removingHealth = false;
    }

    /// <summary>
    /// Add health to the HP bar
    /// </summary>
    /// <param name="info">The new HP value, the new max HP value, how long to hold off on increasing the HP bar, and whether only the health bars change</param>
    /// <returns></returns>
    IEnumerator AddHealth(object[] info)
    {
        addingHealth = true;
        int newHP = (int)info[0];
        int newMaxHP = (int)info[1];
        float orangeWaitTime = (float)info[2];
        bool hpBarsOnly = (bool)info[3];

        float newCurrentHPBarValue = (newHP / 100.0f) * totalHPBarWidth;
        float newMaxHPBarValue = (newMaxHP / 100.0f) * totalHPBarWidth;

        float currentDiff = newCurrentHPBarValue - CurrentHPBar.sizeDelta.x;
        float maxDiff = newMaxHPBarValue - MaxHPBar.sizeDelta.x;
        float orangeDiff = DamageHPBar.sizeDelta.x - newCurrentHPBarValue; // actually currentTotal - diff

        if (hpBarsOnly)
            orangeWaitTime = 0;
        
        
        // Decrease damage bar
        for (float i = damagebarShrinkTime; i > 0; i -= Time.deltaTime)
        {
            // if we only want to update the hp and max hp bars.

            // Decrease orange bar
            if (hpBarsOnly && DamageHPBar.sizeDelta.x < newCurrentHPBarValue)
                DamageHPBar.sizeDelta = new Vector2(DamageHPBar.sizeDelta.x + (orangeDiff * (Time.deltaTime / damagebarShrinkTime)), hpbarHeight);
            else
                DamageHPBar.sizeDelta = new Vector2(DamageHPBar.sizeDelta.x + (orangeDiff * (Time.deltaTime / damagebarShrinkTime)), hpbarHeight);

            yield return null;
        }
        // Set the damagebar to the right value
        DamageHPBar.sizeDelta = CurrentHPBar.sizeDelta;

        // How long has to pass before the damage bar should get increased
        if (orangeWaitTime > 0)
        {
            yield return new WaitForSeconds(orangeWaitTime);
            orangeWaitTime = 0;
        }
        
        // Increase the Red and Yellow bars
        for (float i = healthBarChangeTime; i > 0; i -= Time.deltaTime)
        {
            CurrentHPBar.sizeDelta = new Vector2(CurrentHPBar.sizeDelta.x + (currentDiff * (Time.deltaTime / healthBarChangeTime)), hpbarHeight);
            MaxHPBar.sizeDelta = new Vector2(MaxHPBar.sizeDelta.x + (maxDiff * (Time.deltaTime / healthBarChangeTime)), hpbarHeight);
            yield return null;
        }

        // Set the actual values of the bars
        CurrentHPBar.sizeDelta = new Vector2(newCurrentHPBarValue, hpbarHeight);
        MaxHPBar.sizeDelta = new Vector2(newMaxHPBarValue, hpbarHeight);

        addingHealth = false;
    }
}
