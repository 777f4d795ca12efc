/*
 * Runs the player's health on the shared attribute list. Damage enters through Attacked or
 * GetAttacked, is gated by the hittable flag and game mode in AddjustCurrentHealth, and lands on
 * the scaled Health attribute. That attribute's change event drives OnDamaged and the death
 * handling. Death drops or spends inventory depending on mode, while the respawn methods refill
 * stats and restore damage after a delay. The class also keeps the loot pickup radius in step with
 * the LootDistance attribute and runs an endless earthquake loop that can hurt a grounded player.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using chunk = Blocksters.Terrain.chunk;

public class PlayerHealth : HealthBase
{

    public InvEquipment equipment;
    public CharacterAttributeList attributes;

    public bool vibrateWhenHit = false;

    public int earthQuakeMinFreaquency;
    public int earthQuakeMaxFreaquency;


    public TerrainLoader worldLoader;

    public CameraEffect cameraEffect;
    public Transform Player;

    public AudioClip[] damageSounds;
    public AudioClip[] dieSounds;

    public GameObject soundSource;
    public GameObject earthQuakeSoundSource;

    public Shield equippedShield;

    public FlyController flying;

    public GUIShaking guiShaking;

    public DayTimeManager dayTime;
    public GameObject mobManager;

    SphereCollider invCollider;
    float baseInvColliderSize;

    public GameObject sleepPrefab;

    public BedLocator bedLocator;

    public Inventory settings;

    public static PlayerHealth instance;

    public bool hittable = true;

    private int currentCost = 50;

    public HardcoreMode hardcore;

    public InventoryCollector inventory;

    public override float GetHealth()
    {
        return attributes.GetScaled(InvStat.Identifier.Health).value;
    }

    public override float GetMaxHealth()
    {
        return attributes[InvStat.Identifier.Health].maxValue;
    }

    public override bool IsDead()
    {
        return ifDie;
    }

    bool ifDie = false;
   
    protected override void Start()
    {
        base.Start();

        instance = this;
        // Damage is blocked from the start. Outside single player, Hittable lifts the block after
        // 10 seconds; single player instead makes health, mana and breath invincible.
        hittable = false;

        if (TerrainLoader.Mode != chunk.WorldMode.SinglePlayer)
        {
            attributes.GetScaled(InvStat.Identifier.Health).invincible = false;
            attributes.GetScaled(InvStat.Identifier.Mana).invincible = false;
            attributes.GetScaled(InvStat.Identifier.Breath).invincible = false;
            StartCoroutine(Hittable());
        }
        else
        {
            attributes.GetScaled(InvStat.Identifier.Health).invincible = true;
            attributes.GetScaled(InvStat.Identifier.Mana).invincible = true;
            attributes.GetScaled(InvStat.Identifier.Breath).invincible = true;
        }

        // Any change to the health value, whatever its source, is checked for death in OnDamaged.
        attributes.GetScaled(InvStat.Identifier.Health).OnValueChanged += OnDamaged;

        // The base radius is cached so the LootDistance bonus adds to it rather than to itself;
        // the radius is recomputed whenever that maximum changes.
        invCollider = equipment.collider as SphereCollider;
        baseInvColliderSize = invCollider.radius;

        attributes.GetMax(InvStat.Identifier.LootDistance).OnMaxValueChanged += CalculateLootDistance;
        CalculateLootDistance();

        StartCoroutine(EarthQuake());
    }

    public void CalculateLootDistance()
    {
        invCollider.radius = baseInvColliderSize + attributes.GetMax(InvStat.Identifier.LootDistance).maxValue;
    }

    public override void Attacked(float adj, HealthBase from, InvBaseItem hitBy, InvEffect.Identifier type = InvEffect.Identifier.NormalDamage)
    {
        // Only normal damage can be blocked by the shield and reduced by armor; other effect types
        // pass straight through.
        if (type == InvEffect.Identifier.NormalDamage)
        {
            if (equippedShield != null && equippedShield.Protect())
            {
                return;
            }

            // Damage is negative and armor is added to it, then capped so a hit always deals at
            // least 5. For example, -12 with armor 4 gives -8, while with armor 10 it gives -2,
            // which is raised to -5.
            adj += attributes[InvStat.Identifier.Armor].maxValue;

            if (adj >= -5)
            {
                adj = -5;
            }
        }

        GetAttacked(adj);
    }

    public void GetAttacked(float adj)
    {
        AddjustCurrentHealth(adj);

        // Sound, vibration, shake, the GetHit broadcast and wear happen only for real damage while
        // hittable. Wear is a tenth of the damage rounded up, so -8 costs each worn item 1.
        if (hittable && adj < 0)
        {
            ActivateDamageAction();
            BroadcastMessage("GetHit", adj * 0.001);
            EquipmentDurability(Mathf.CeilToInt(-adj * 0.1f));
        }
    }

    public override void AddjustCurrentHealth(float adj)
    {
        // Zero changes and damage while not hittable are dropped, and single player ignores every
        // change. A heal that passes still needs hittable, so nothing changes the value while the
        // player is not hittable.
        if (adj == 0 || (!hittable && adj <= 0) || TerrainLoader.Mode == chunk.WorldMode.SinglePlayer)
        {
            return;
        }

        if (hittable)
        {
            attributes.GetScaled(InvStat.Identifier.Health).value += adj;
        }
    }

    private bool isNeedShowShieldGift()
    {
        InvGameItem leftHand = equipment.leftHand.item;
        return checkItemDurability(leftHand);
    }
    /// <summary>
    /// Returns false whenever either saved flag is set. Otherwise it returns true only for an item
    /// whose current unit has under 20% durability left and that also wins a roll; it then sets the
    /// day flag, so later calls return false until that flag is cleared.
    /// </summary>
    private bool checkItemDurability(InvGameItem item)
    {
        if (playerPrefManager.getBoolData(PlayerPrefEnums.PlayerPref_GJLB_Day) || playerPrefManager.getBoolData(PlayerPrefEnums.PlayerPref_GJLB))
        {
            return false;
        }
        else
        {
            if (item == null)
                return false;

            int countValue = item.count;
            int durabilityValue = item.durability;

            // count acts as wear points across the stack, and this expression is the share left on
            // the current unit. For example, durability 50 with count 8 gives 8/50 = 0.16.
            float perValue = (float)((countValue - 1) % durabilityValue + 1) / (float)durabilityValue;
            if (perValue >= 0.2f)
            {
                return false;;
            }
            else
            {
                // Integer division makes the roll a whole number from 0 to 99; anything above 50
                // returns false, so about half of the eligible calls go on.
                float rencValue =UnityEngine.Random.Range(0, 10000) / 100;
				if(rencValue > 50){
					return false;
				}

                playerPrefManager.saveBoolData(PlayerPrefEnums.PlayerPref_GJLB_Day, true);
                return true;
            }
        }
    } 

    protected override void ActivateDamageAction()
    {
        PlayDamageSound();

        if (vibrateWhenHit)
        {
            Handheld.Vibrate();
        }

        if (!guiShaking.shake)
        {
            StartCoroutine(GUIShake());
        }
    }

    public void PlayDamageSound(int index = -1)
    {
        if (!NGUITools.mute)
        {
            // A negative or out-of-range index picks a random clip.
            soundSource.audio.clip = damageSounds[index < 0 || index >= damageSounds.Length ? Random.Range(0, damageSounds.Length) : index];
            soundSource.audio.Play();
        }
    }

    void EquipmentDurability(int damage)
    {
        AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Hat), damage);
        AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Neck), damage);
        AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Pants), damage);
        AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Boots), damage);
        AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Ring), damage);
        AdjustDurability(equipment.GetItem(InvBaseItem.Slot.Shirt), damage);
    }

    void AdjustDurability(InvGameItem item, int damage)
    {
        // Only items with durability above 1 wear, and their count is what gets used up.
        if (item != null && item.durability > 1)
        {
            item.count -= damage;
        }
    }

    public IEnumerator EarthQuake()
    {
        // Waits a random whole number of seconds from the minimum up to, but not including, the
        // maximum, then starts a camera quake with random arguments. While the quake is active, it
        // repeats a warning every 2 to 5 seconds and takes 1 to 9 health from a grounded player.
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(earthQuakeMinFreaquency, earthQuakeMaxFreaquency));
            Analytics.LogEvent("Earthquake");
            cameraEffect.DoEarthQuake(Random.Range(0.01f, 0.1f), Random.Range(0.01f, 0.1f), Random.Range(10, 40));

            yield return new WaitForSeconds(2);

            while (cameraEffect.isEarthQuakeActive)
            {

                Notify.Notification(T.UI("Earthquake!!!"), Color.red, 2);
                yield return new WaitForSeconds(Random.Range(2, 6));

                if (motor.grounded)
                {
                    GetAttacked(-Random.Range(1, 10));
                }

                // The rumble plays only while m_EarthQuakeTime is above 5 and is stopped
                // otherwise.
                if (cameraEffect.isEarthQuakeActive && cameraEffect.m_EarthQuakeTime > 5)
                {
                    if (!earthQuakeSoundSource.audio.isPlaying)
                    {
                        earthQuakeSoundSource.audio.Play();
                    }
                }
                else
                {
                    if (earthQuakeSoundSource.audio.isPlaying)
                    {
                        earthQuakeSoundSource.audio.Stop();
                    }
                }
            }
        }
    }

    /// <summary>
    /// The shake lasts one second, and while it runs the shake flag keeps ActivateDamageAction from
    /// starting another.
    /// </summary>
    IEnumerator GUIShake()
    {
        guiShaking.enabled = true;
        guiShaking.shake = true;

        yield return new WaitForSeconds(1);
        guiShaking.shake = false;
        guiShaking.enabled = false;
    }

    

    /// <summary>
    /// The number of Dragon Hearts held decides whether a co-op death costs a level.
    /// </summary>
    private int hearthCount
    {
        get
        {
            return inventory.Count("Dragon Heart", 0);
        }
    }

    public void OnDamaged(float adj)
    {
        // The handler runs once per death, because ifDie stays set until a respawn helper clears
        // it.
        if (attributes.GetScaled(InvStat.Identifier.Health).value < 1 && !ifDie)
        {
            ifDie = true;
            hittable = false;
            if (!NGUITools.mute)
            {
                soundSource.audio.clip = dieSounds[Random.Range(0, dieSounds.Length)];
                soundSource.audio.Play();
            }
            string message = string.Empty;
            // In co-op, a Dragon Heart is spent instead of a level; either way the whole inventory
            // drops.
            if (TerrainLoader.Mode == chunk.WorldMode.CoOp)
            {
                if (hearthCount > 0)
                {
                    inventory.Collect("Dragon Heart", 0, -1);
                    inventory.DropAll();
                }
                else
                {
                    inventory.DropAll();
                    GetComponent<Experience>().LvlDown();
                    message = T.UI("Leveling down...");
                }
            }
            else
            {
                // In the Farm and Mineral scenes the handler returns before unmounting, the die
                // panel and ActivateOnDeath, so ifDie stays set and damage stays off.
                if (Application.loadedLevelName.Equals("Farm") || Application.loadedLevelName.Equals("Mineral"))
                {
                    return;
                }
                else
                {
                    inventory.RandomDrop();
                }
            }

            mobManager.BroadcastMessage("UnMount", SendMessageOptions.DontRequireReceiver);
            // The message stays empty unless a co-op death cost a level.
            GameObject.FindGameObjectWithTag("Settings").SendMessage("DiePanel", message);

            ActivateOnDeath();
        }
    }


    /// <summary>
    /// Fades back in over 2 seconds, clears ifDie, sends Respawn, and refills health, mana and
    /// breath. It then stops flying and restores damage after the 10-second Hittable delay.
    /// </summary>
    void _RespawnPlayer()
    {
        Debug.Log("Respawning player");
        GameObject fadeDie = GameObject.FindWithTag("Fade");
        FadeDie fade = fadeDie.GetComponent<FadeDie>();
        fade.FadeBack(2);
        ifDie = false;
        SendMessage("Respawn");
        attributes.GetScaled(InvStat.Identifier.Health).Recover();
        attributes.GetScaled(InvStat.Identifier.Mana).Recover();
        attributes.GetScaled(InvStat.Identifier.Breath).Recover();
        flying.StopFlying();
        StartCoroutine(Hittable());

        GameObject.FindGameObjectWithTag("Settings").SendMessage("GameMode");
       
    }

    /// <summary>
    /// Identical to _RespawnPlayer except that it sends CurrentRespawn.
    /// </summary>
    void _currentSpwanPlayer()
    {
        Debug.Log("Respawning player");
        GameObject fadeDie = GameObject.FindWithTag("Fade");
        FadeDie fade = fadeDie.GetComponent<FadeDie>();
        fade.FadeBack(2);
        ifDie = false;
        SendMessage("CurrentRespawn");
        attributes.GetScaled(InvStat.Identifier.Health).Recover();
        attributes.GetScaled(InvStat.Identifier.Mana).Recover();
        attributes.GetScaled(InvStat.Identifier.Breath).Recover();
        flying.StopFlying();
        StartCoroutine(Hittable());

        GameObject.FindGameObjectWithTag("Settings").SendMessage("GameMode");
    }

    /// <summary>
    /// An in-place respawn happens only when Purchase succeeds; non-premium players are also sent
    /// LostExp.
    /// </summary>
    void currentSpwanPlayer()
    {
        bool value = Purchase();
        if (value)
        {
            this._currentSpwanPlayer();
            if (!IfPremium.Enabled())
            {
                SendMessage("LostExp");
            }
        }
    }

    /// <summary>
    /// In PlayingMobile with a positive cost, diamonds are spent and the component disabled (true),
    /// or the buy-more prompt is shown (false). In Farm or Mineral, the act flags are cleared and
    /// PlayingMobile is loaded (false). Anywhere else the respawn is free (true).
    /// </summary>
    public bool Purchase()
    {
        if (currentCost > 0 && Application.loadedLevelName == "PlayingMobile")
        {
            if (DiamondManager.value >= currentCost)
            {
                DiamondManager.Spend(currentCost);

				LDReYun.GameSetEconomy("复活",1,currentCost);
                enabled = false;

                if (!NGUITools.mute)
                {
                    GameObject.FindWithTag("PurchaseSounds").audio.Play();
                }

                return true;

            }
            else
            {
                settings.ShowMoreDiamond(currentCost);
                return false;
            }
        }
        else if (Application.loadedLevelName.Equals("Farm") || Application.loadedLevelName.Equals("Mineral"))
        {
            LDGameState.Act2 = false;
            LDGameState.Act1 = false;
            LoadLvl("PlayingMobile");
            Inventory.Instance.die = false;
			return false;
        }
        else
        {
            return true;
        }
    }

    public void LoadLvl( string lvl)
    {
        // Starts a fade-and-load, spawns the hint object here, and fades the loading screen in
        // from alpha 0 over 2 seconds while activating it.
        LevelLoadFade.FadeAndLoadLevel(lvl, Color.black, 2f, 2f, LDBFubenManager.instance.progressBar);
        Instantiate(LDBFubenManager.instance.hintPrefab, transform.position, transform.rotation);
        Hashtable args = new Hashtable();
        args.Add("alpha", 0);
        args.Add("time", 2f);
        args.Add("delay", 0);
        iTween.FadeFrom(LDBFubenManager.instance.loadingScreen, args);   
        LDBFubenManager.instance.loadingScreen.SetActive(true);
    }

    /// <summary>
    /// A standard respawn that also sends LostExp to non-premium players. On the same 0-to-99 roll,
    /// it then shows the VIP gift when the server time is known or the index is not 1, and the
    /// player is not VIP.
    /// </summary>
    void RespawnPlayer()
    {
        _RespawnPlayer();

        if (!IfPremium.Enabled())
        {
            SendMessage("LostExp");
        }

		float rencValue =UnityEngine.Random.Range(0, 10000) / 100;
		if(rencValue > 50){
			return;
		}

		if(LDGameState.hasGetServerTime || GameCommon.s_SpQD_Index != 1){
			if(!LDGameState.VIP){
				//开启VIP礼包界面
				Inventory.Instance.ChangeGiftType(GameCommon.payType.VIP, false, false);
			}
		}
    }

    /// <summary>
    /// Respawns without the experience loss or the gift roll.
    /// </summary>
    void RewardedRespawnPlayer()
    {
        _RespawnPlayer();
    }

    public void ImmortalForSec(float sec)
    {
        StartCoroutine(Immortal(sec));
    }

    /// <summary>
    /// Overlapping calls don't extend each other; the first to finish makes the player hittable
    /// again.
    /// </summary>
    IEnumerator Immortal(float sec)
    {
        Debug.Log("Player immortal for: " + sec + " sec.");
        hittable = false;
        yield return new WaitForSeconds(sec);
        hittable = true;
    }

    IEnumerator Hittable()
    {
        yield return new WaitForSeconds(10);
        hittable = true;
    }

    /// <summary>
    /// The refill reads maxValue after the base change, so health lands on the raised maximum;
    /// ManaLevelUp does the same for mana.
    /// </summary>
    public void HealthLevelUp(int adj)
    {
        CharacterAttributeScaled health = attributes.GetScaled(InvStat.Identifier.Health);
        health.baseMaxValue += adj;
        health.value = health.maxValue;

        health.Save();
    }

    public void ManaLevelUp(int adj)
    {
        CharacterAttributeScaled mana = attributes.GetScaled(InvStat.Identifier.Mana);
        mana.baseMaxValue += adj;
        mana.value = mana.maxValue;

        mana.Save();
    }

    public void Sleep(BlockHit block)
    {
        bedLocator.SetBedSpawn(block.location);

        StartCoroutine(HaveSleep());
    }

    /// <summary>
    /// A third of a day passes and the stats recover 2 seconds after the fade starts.
    /// </summary>
    IEnumerator HaveSleep()
    {
        Fade.DoFade(Color.black, 2, 2, 2, sleepPrefab);
        yield return new WaitForSeconds(2);
        dayTime.Sleep(0.33f);
        attributes.GetScaled(InvStat.Identifier.Health).Recover();
        attributes.GetScaled(InvStat.Identifier.Mana).Recover();
        attributes.GetScaled(InvStat.Identifier.Breath).Recover();
    }
}
