/*
 * Scales a mob by how far it stands from the world origin. One frame after it starts, it picks a
 * level from that distance and derives geometric multipliers for strength, experience and size.
 * These multipliers are applied to the Health and BehaviourController on the same object. The
 * level is also written into the name label, behind a color tag chosen by comparing it with the
 * player's level.
 */
using UnityEngine;
using System.Collections;

public class MobLvl : MonoBehaviour
{
    private Health health;
    private BehaviourController behave;

    public int lvl = 1;

    public int minLvl = 1;
    public int maxLvl = 50;

    public float minLvlDistance = 200f;
    public float maxLvlDistance = 2000f;

    public float minStrModifier = 0.1f;
    public float maxStrModifier = 2f;

    public float minExpModifier = 1;
    public float maxExpModifier = 4;

    public float minSizeModifier = 0.5f;
    public float maxSizeModifier = 2f;

    int playerLvl;

    private float lvlStrModifier = 1;
    private float lvlExpModifier = 1;

    private float sizeModifier = 1f;

    string color = string.Empty;

    /// <summary>
    /// Calculate is deferred to the end of the first frame rather than run directly at start.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitForEndOfFrame();

        Calculate();
    }

    void Calculate()
    {
        float distance = Vector3.Distance(gameObject.transform.position, new Vector3(0, 0, 0));

        if (distance < minLvlDistance)
        {
            lvl = minLvl;
        }
        else if (distance > maxLvlDistance)
        {
            lvl = maxLvl;
        }
        else
        {
            // The level is linear between the two distances and truncated. With the defaults,
            // distance 1100 gives (900/1800)*49+1 = 25.5, so level 25.
            lvl = (int)(((distance - minLvlDistance) / (maxLvlDistance - minLvlDistance)) * (maxLvl - minLvl) + minLvl);
        }

        if (lvl > maxLvl)
        {
            lvl = maxLvl;
        }

        if (lvl < minLvl)
        {
            lvl = minLvl;
        }

        // With ratio r = (max/min)^(1/maxLvl), min*r^lvl reaches the max modifier exactly at
        // maxLvl. With the defaults, strength runs from about 0.106 at level 1 to 2.0 at level 50.
        float strRatio = Mathf.Pow(maxStrModifier / minStrModifier, 1f / maxLvl);
        float expRatio = Mathf.Pow(maxExpModifier / minExpModifier, 1f / maxLvl);

        lvlStrModifier = minStrModifier * Mathf.Pow(strRatio, lvl);
        // Experience takes an extra 0.1 factor, so it spans about 0.1 to 0.4 times the base gain.
        lvlExpModifier = minExpModifier * Mathf.Pow(expRatio, lvl) * 0.1f;

        playerLvl = GameObject.FindGameObjectWithTag("Player").GetComponent<Experience>().curLvl;

        // Each of three cases gets its own tag: more than 5 levels below the player, within 5
        // either way, and more than 5 above.
        if ((playerLvl - 5) > lvl)
        {
            color = "[00FF00]";
        }
        else if ((playerLvl - 5) <= lvl && (playerLvl + 5) >= lvl)
        {
            color = "[FFCC00]";
        }
        else if ((playerLvl + 5) < lvl)
        {
            color = "[FF0000]";
        }

        health = gameObject.GetComponent<Health>();
        behave = gameObject.GetComponent<BehaviourController>();

        health.NameLabel.pivot = UIWidget.Pivot.Bottom;

        health.NameLabel.text = health.GetName() + "\n" + color + "lv " + lvl;

        health.maxHealth = health.maxHealth * lvlStrModifier;
        health.curHealth = health.maxHealth;

        health.UpdateBars();

        behave.attackDamage = behave.attackDamage * lvlStrModifier;
        // The scaled reward is truncated to an int but never falls below 1.
        behave.experienceGain = Mathf.Max((int)(behave.experienceGain * lvlExpModifier), 1);

        // Adjust Size
        float sizeRatio = Mathf.Pow(maxSizeModifier / minSizeModifier, 1f / maxLvl);
        // This uses the same curve as strength; with the defaults, level 25 gives 0.5*4^0.5 = 1.0,
        // which keeps the prefab's scale.
        sizeModifier = minSizeModifier * Mathf.Pow(sizeRatio, lvl);

        float realSize = transform.localScale.x * sizeModifier;
        transform.localScale = new Vector3(realSize, realSize, realSize);
    }
}
