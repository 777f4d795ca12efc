/*
 * Tracks a pet's level and experience, stored in the current character's prefs under keys built
 * from the GameObject name. Awake restores level, experience, attack and health, then calls
 * AddjustCurrentExperience(0), which refreshes the label and bar or, in single player, hides them.
 * Later gains run a level-up loop that raises stats, resizes the pet, fires the level-up events
 * and logs analytics. Every experience change, and OnDisable, writes the stats back.
 */
using UnityEngine;
using System.Collections;
using chunk = Blocksters.Terrain.chunk;

public class PetExperience : MonoBehaviour
{

    public int curLvl;
    public int curExp;

    public float minLvlSpeed = 1;
    public float maxLvlSpeed = 2;

    public float minLvlAttackRange = 5;
    public float maxLvlAttackRange = 8;

    public float attackEachLvl = 5;
    public float hpEachLvl = 20;

    public float barLength = 400;
    private int maxLvl = 49;

    public GameObject expBar;
    public UILabel label;

    public GameObject levelUpEffect;

    public bool fixedSize;

    private static int BASE_MAX_EXP = 100;

    private Health health;
    private BehaviourController controller;
    private AICharacterMotor motor;

    /// <summary>
    /// OnLevelUp is raised per instance; the static OnLevelUpCheck reaches every listener with the
    /// pet's name and new level.
    /// </summary>
    public event System.Action OnLevelUp;
    public static event System.Action<string, int> OnLevelUpCheck;

    private float localSize;

    private float realSize;

    SpeakBubbleControl speakControl;

    public int maxExp
    {
        get;
        protected set;
    }

    void Awake()
    {
        // Keys are the object's name plus a fixed suffix, so two pets with the same name share
        // saved stats.
        curLvl = CharPrefs.Current().GetInt(this.gameObject.name + " Current Level", 0);
        localSize = transform.localScale.x;

        speakControl = this.gameObject.GetComponent<SpeakBubbleControl>();
        health = this.gameObject.GetComponent<Health>();
        controller = this.gameObject.GetComponent<BehaviourController>();
        motor = this.gameObject.GetComponent<AICharacterMotor>();

        curExp = CharPrefs.Current().GetInt(this.gameObject.name + " Current Experience", 0);
        maxExp = CalculateMaxExp(curLvl);

        controller.attackDamage = CharPrefs.Current().GetFloat(this.gameObject.name + " Attack", controller.attackDamage);
        controller.fireball.demage = CharPrefs.Current().GetFloat(this.gameObject.name + " Fireball", controller.fireball.demage);

        float maxHealth = CharPrefs.Current().GetFloat(this.gameObject.name + " MaxHealth", health.maxHealth);
        float currentHealth = CharPrefs.Current().GetFloat(this.gameObject.name + " CurHealth", health.maxHealth);

        // Level is rebuilt from saved max health, since each level adds hpEachLvl; the saved level
        // (and the experience cap with it) is overridden when the two disagree.
        int hcurlvl = (int)((maxHealth-health.maxHealth)/hpEachLvl);

        // For example, a prefab max health of 100, hpEachLvl 20 and a saved 160 give hcurlvl = 3.
        // The calculation has to read health.maxHealth before the saved value overwrites it below.
        if (curLvl != hcurlvl)
        {
            Debug.LogWarning("PET EXP: Current level does not match calculated level", gameObject);
            curLvl = hcurlvl;
            maxExp = CalculateMaxExp(curLvl);
        }

        health.maxHealth = maxHealth;

        // A saved health at or below 1 restarts the pet at full health instead.
        if (currentHealth > 1)
        {
            health.curHealth = currentHealth;
        }
        else
        {
            health.curHealth = health.maxHealth;
        }

        SendMessage("UpdateBars", SendMessageOptions.DontRequireReceiver);

        AddjustCurrentExperience(0);
        AdjustSize();
    }

    void OnDisable()
    {
        SaveStats();
    }

    /// <summary>
    /// Experience compounds 5% per level up to 10, 10% per level from 11 to 29, and 15% per level
    /// beyond that. Level 0 needs 100, level 10 needs 163, and level 29 needs 996.
    /// </summary>
    int CalculateMaxExp(int lvl)
    {
        float exp = BASE_MAX_EXP;

        exp *= Mathf.Pow(1.05f, lvl >= 10 ? 10 : lvl);
        exp *= Mathf.Pow(1.1f, lvl >= 29 ? 19 : Mathf.Max(0, lvl - 10));
        exp *= Mathf.Pow(1.15f, Mathf.Max(0, lvl - 29));
        return Mathf.RoundToInt(exp);
    }

    void AdjustSize()
    {
        if (!fixedSize)
        {
            // Each level grows the pet by 4.72% over its starting scale, to about 9.6 times at
            // level 49.
            realSize = Mathf.Pow(1.0472f, curLvl) * localSize;
            transform.localScale = new Vector3(realSize, realSize, realSize);
        }
        
        // Speed and attack range go linearly from their minimum at level 0 to their maximum at
        // level 49.
        motor.movement.maxForwardSpeed = Mathf.Lerp(minLvlSpeed, maxLvlSpeed, (float)curLvl / maxLvl);
        controller.attackRange = Mathf.Lerp(minLvlAttackRange, maxLvlAttackRange, (float)curLvl / maxLvl);
    }

    public void AddjustCurrentExperience(int adj)
    {
        // Single player hides the bar and label and leaves experience unchanged.
        if (TerrainLoader.Mode == chunk.WorldMode.SinglePlayer)
        {
            expBar.SetActiveRecursively(false);
            label.gameObject.SetActiveRecursively(false);
            return;
        }
        
        curExp += adj;

        if (curExp < 0)
        {
            curExp = 0;
        }

        int oldLvl = curLvl;

        // The test is strictly greater, so experience equal to the cap stays in the level. For
        // example, level 0 with 90 gaining 130 reaches 220, then 120 at level 1 (cap 105), then 15
        // at level 2 (cap 110).
        while (curExp > maxExp && curLvl < maxLvl)
        {
            curExp = curExp - maxExp;
            curLvl++;
            maxExp = CalculateMaxExp(curLvl);
        }

        // Level up!
        if (curLvl > oldLvl)
        {
            // Stat gains scale with the number of levels gained; the two-level jump above adds 10
            // attack, 10 fireball damage and 40 max health with the defaults.
            float newLevel = curLvl - oldLvl;

            GameObject effect = (GameObject)Instantiate(levelUpEffect, transform.position, transform.rotation);
            effect.transform.parent = transform;

            controller.attackDamage += attackEachLvl * newLevel;
            controller.fireball.demage += attackEachLvl * newLevel;
            health.maxHealth += hpEachLvl * newLevel;

            StartCoroutine(Talk());

            AdjustSize();

            if (OnLevelUp != null)
            {
                OnLevelUp();
            }

            if (OnLevelUpCheck != null)
            {
                OnLevelUpCheck(gameObject.name, curLvl);
            }
            Analytics.LogEvent("PetLvlUp", new string[]
            {
                "pet:" + gameObject.name,
                "level:" + curLvl
            });
        }

        if (curLvl > maxLvl)
        {
            curLvl = maxLvl;
        }

        // At the top level, experience is pinned to the cap so the bar stays full.
        if (curLvl == maxLvl)
        {
            curExp = maxExp;
        }

        label.text = "Lv " + (curLvl + 1).ToString();

        Vector3 scale = expBar.transform.localScale;
        // The bar width is barLength times the filled share; 55 of 110 gives 200.
        scale.x = barLength * ((float)curExp) / ((float)maxExp);
        expBar.transform.localScale = scale;

        SaveStats();
    }

    public void LostExp()
    {
        // Removes 10% of current experience, truncated, so 57 loses 5. The adjustment only clamps
        // at zero and never lowers the level.
        int adj = (int)(curExp * 0.1f);
        AddjustCurrentExperience(-adj);
        SaveStats();
    }

    public void SaveStats()
    {
        // Level and experience are saved even when the controller or health component is missing;
        // Save then flushes the prefs.
        CharPrefs.Current().SetInt(this.gameObject.name + " Current Level", curLvl);
        CharPrefs.Current().SetInt(this.gameObject.name + " Current Experience", curExp);
        
        if (controller != null)
        {
            CharPrefs.Current().SetFloat(this.gameObject.name + " Attack", controller.attackDamage);
            CharPrefs.Current().SetFloat(this.gameObject.name + " Fireball", controller.fireball.demage);
        }

        if (health != null)
        {
            CharPrefs.Current().SetFloat(this.gameObject.name + " MaxHealth", health.maxHealth);
            CharPrefs.Current().SetFloat(this.gameObject.name + " CurHealth", health.curHealth);
        }
        
        CharPrefs.Current().Save();
    }

    IEnumerator Talk()
    {
        // The pet speaks two seconds after leveling, if it has a speech bubble component.
        yield return new WaitForSeconds(2f);

        if (speakControl != null)
        {   
            speakControl.LvlUpSpeak();
        }
    }
}
