/*
 * Tracks hit points for player pieces, enemies, bosses and shields, and turns collisions into
 * damage, flashing, reflection and death. Damage arrives through OnCollisionEnter, OnTriggerEnter
 * or direct HealthLoss calls from other HealthScripts. HealthLoss subtracts only while HP stays
 * above the hit; otherwise it sets dead, which the next Update consumes by calling OneDeath.
 * OneDeath spawns effects and notifies the parent, GUI and counters, then Kill hides, destroys or
 * despawns the object; shield types instead drop and recharge through the weaponHandler. The pool
 * callbacks OnSpawned and OnDespawned reset HP, flags, colors and enemy-list membership so
 * instances can be reused.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
//Basic health script for space game.

public class HealthScript : MonoBehaviour
{
    //different shield types
    public enum hitEnum
    {
        Hull,
        AbsorbShield,
        ReflectShield
    }
    public float HP = 100;
    public float maxHP = 100;//max hp per wave
    /// <summary>
    /// Percent of base health added per infinite-mode wave; AddPercentageToHealth multiplies it by
    /// the current wave.
    /// </summary>
    float extraHealthPerWave = 7;//percentage of contribution towards infinity
    public GameObject imTakingYouWithMe;//for on death for bosses and such
    public hitEnum hitType;

    //sparks
    public int thisSparkValue;
    /// <summary>
    /// Sparks given on death by enemy-tagged objects: thisSparkValue if positive, otherwise derived
    /// from HP in Start.
    /// </summary>
    int sparkValue;
    public GameObject[] deathCalls;
    public bool infiniteBoss;
    public bool bodyPart;
    public bool boss;
    public bool bossPart;
    /// <summary>
    /// Set in Awake when the loaded level is infLevel; Kill then lowers the endless director's live
    /// enemy count, and Start skips the plain enemy-list add.
    /// </summary>
    bool infmode;
    public bool player;

    public bool stayOnDeath;

    public float rotWhenHit = 60;
    /// <summary>
    /// Start replaces this with (0, 0, rotWhenHit), so this default only matters before Start runs.
    /// </summary>
    Vector3 flipRotate = new Vector3(0, 0, 120);
    public float invulTime = 3;

    //references
    Transform startSmoke;
    GameObject smoke;
    public float damageParent;
    HealthScript parentHealth;
    HealthScript otherHealth;
    Ammunition ammo;
    WeaponScript sword;
    SpecialScript nose;
    weaponHandler wephandler;
    GameObject noseObject;
    GameObject playerDamageParticle;
    SparksGUI theSparkGUI;

    //flash handling
    public bool flashing;
    /// <summary>
    /// Counts down once per Update frame while flashing; it is reset to flashTime when it reaches
    /// zero and on spawn.
    /// </summary>
    int flashTimer;
    public int flashTime = 20;

    /// <summary>
    /// Set only in OnSpawned, for a parented object named core_position that is not a blast bullet;
    /// it gates the player-only damage feedback and death handling.
    /// </summary>
    bool amPlayer;
    Color initColor;
    Color damageColor;

    //color for mirror
    Color mirrorColor = new Color(.7f, .8f, .7f, 1);
    Color flashColor;

    //for shield colors
    Color shieldColor;
    int myColor = 1;
    float shieldColorFloat;
    GameObject killBullet;
    //separate smoke timer
    float smokeTimer;
    AudioClip damageSource;

    public bool flatShield;
    public int flatShieldDamage;
    public bool destructibleShield;

    //shield restore times
    public float shieldRechargeSeconds = 5;
    /// <summary>
    /// Seconds between each +3 HP step in RestoreHealth.
    /// </summary>
    float shieldRestoreTime = .3f;
    float shieldRestoreTimer;
    /// <summary>
    /// Keeps deathCalls effects from spawning more than once per life; OneDeath clears it and
    /// OnSpawned sets it again.
    /// </summary>
    bool deathCallsNeeded = true;

    //pool manager stuff for reset
    List<Renderer> myRenders;
    public bool blastBullet;
    public bool lastEnemy;
    /// <summary>
    /// Local position captured in Start for parented enemies and restored when a wave gizmo
    /// creature is killed.
    /// </summary>
    Vector3 startPosition;
    public bool dead;

    //since renderers to need refreshing
    void Awake()
    {
        // Inspector HP becomes the ceiling, so HP 250 with maxHP 100 yields maxHP 250; OnSpawned
        // and shield recharge refill to this value.
        if (maxHP != HP)
            maxHP = HP;

        //set to infinite mode
        if (Application.loadedLevelName == "infLevel")
            infmode = true;

        //grab your renderers to flash
        GetRenderers();
        smoke = Resources.Load("damage_smoke") as GameObject;

        //for shield
        mirrorColor = new Color(.4f, .4f, .4f, 1);
    }

    //all standard stuff; demoted awake to start
    void Start()
    {
        StartSmoke();

        //check if tutorial item
        TutorialCheckEnemy();

        // Player shield pieces reach the weaponHandler two levels up; shield recharge and the
        // flat-shield ram check depend on it.
        if (hitType != HealthScript.hitEnum.Hull && transform.tag == "Player" && !Singleton.customize)
            wephandler = transform.parent.parent.GetComponent<weaponHandler>();


        //start instantiation
        if (damageSource == null)
        {
            damageSource = Resources.Load("damageSound") as AudioClip;
        }
        if (amPlayer)
        {
            playerDamageParticle = Resources.Load("particle_playerDamage") as GameObject;
        }

        //if enemy, respawn in same position if killed
        if (transform.tag == "enemy")
        {
            if (transform.parent)
            {
                startPosition = transform.localPosition;
            }

            //check if it belongs to inf
            if (!infmode)
                Singleton.currentEnemies.Add(gameObject);

            //handle sparks 
            if (thisSparkValue > 0)
            {
                sparkValue = thisSparkValue;
            }
            else
            {
                // Example: HP 42 gives ceil(8.4) = 9 sparks; HP 1000 gives 200, which is clamped
                // to 100.
                sparkValue = Mathf.CeilToInt(HP / 5);
                sparkValue = Mathf.Clamp(sparkValue, 0, 100);//clamp it
            }
        }

        flipRotate = new Vector3(0, 0, rotWhenHit);

        FindNoseObject();

        if (infiniteBoss && Application.loadedLevelName == "infLevel")
        {
            // The scaled value is truncated to int, and only HP changes here; maxHP keeps the
            // value set in Awake.
            HP = AddPercentageToHealth(HP);//add and convert
            Singleton.currentEnemies.Add(this.gameObject);
        }
        if (bossPart)
        {
            Singleton.currentEnemies.Add(this.gameObject);
            HP = AddPercentageToHealth(HP);//add and convert
            // Damage forwarded to the parent on death scales with the same wave factor as HP.
            if (damageParent != 0)
                damageParent = AddPercentageToHealth(damageParent);
        }

        //add it to the pool to update
        if (bodyPart && transform.tag == "enemy")
        {
            Singleton.currentEnemies.Add(this.gameObject);
        }

        //shield handler
        if (hitType == HealthScript.hitEnum.ReflectShield)
        {
            // Reflecting shields get the Bouncy physics material from Resources on their collider.
            this.gameObject.collider.material = Resources.Load("Bouncy") as PhysicMaterial;
        }

        //set parent (boss)
        if (damageParent != 0)
        {
            // Boss parts with a damageParent value need a HealthScript on their direct parent,
            // because OneDeath calls HealthLoss on it.
            parentHealth = transform.parent.GetComponent<HealthScript>();
        }

        //set initial color
        if (this.GetComponent<AdjustColor>() != null)
        {
            initColor = this.GetComponent<AdjustColor>().newColor;
        }
        else
        {
            initColor = Color.white;
        }

        //actually set the color for the renderers
        GetRenderers();
        SetToColor(initColor);
        // Drops null entries so the later color and blink loops only see live renderers.
        CheckFlashRenders();
    }

    void StartSmoke()
    {
        //start pool fix
        if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android)
        {
            // Skipped on iPhone and Android, so start_smoke is spawned from the SinglePool at this
            // position only on other platforms.
            GameObject smokePre = Resources.Load("start_smoke") as GameObject;
            startSmoke = smokePre.transform;

            print(startSmoke);

            PoolManager.Pools["SinglePool"].Spawn(startSmoke, transform.position, Quaternion.identity);
        }
    }

    int AddPercentageToHealth(float initHealth)
    {
        // Example at wave 5: 5 × 0.07 = 0.35, so 100 HP becomes 100 + 35 = 135; initHealth is
        // truncated to int before the rounded bonus is added.
        float increment = Singleton.currentInfWave;
        float percentageValue = increment * (extraHealthPerWave / 100);
        return (int)initHealth + Mathf.RoundToInt((percentageValue * initHealth));
    }

    //on spawn
    void OnSpawned()
    {
        //check if tutorial item
        TutorialCheckEnemy();
        StartSmoke();

        //handle the disabled collider
        if (this.collider)
        {
            // RespawnInvul turns the collider off; turning it back on here restores hit detection,
            // and enemies rejoin currentEnemies only when a collider exists.
            this.collider.enabled = true;

            if (gameObject.tag == "enemy")
                Singleton.currentEnemies.Add(this.gameObject);
        }

        GetRenderers();
        SetToColor(initColor);

        //respawn
        invulTime = 3;
        // Only a parented object named core_position gets the respawn blink and is marked as the
        // player.
        if (transform.parent != null && this.gameObject.name == "core_position" && !blastBullet)
        {
            StartCoroutine("RespawnInvul");
            amPlayer = true;
        }

        flashTimer = flashTime;
        // Refills health and clears the death state so a reused instance starts alive, at full
        // health and with its death effects armed again.
        HP = maxHP;
        deathCallsNeeded = true;
        dead = false;

        //mirror checks if render exists and fixes them
        CheckFlashRenders();

        shieldRestoreTimer = 0;
    }

    //on spawn gather renders
    void GetRenderers()
    {
        // GetComponentsInChildren already includes this object's own renderer, so it is added
        // only when missing; a second entry would be toggled twice per blink step.
        myRenders = new List<Renderer>(GetComponentsInChildren<Renderer>());
        if (GetComponent<Renderer>() != null && !myRenders.Contains(GetComponent<Renderer>()))
            myRenders.Add(GetComponent<Renderer>());
    }

    void FindNoseObject()
    {
        // The lookup runs only in flight outside customize mode and only while nose is still null,
        // so Update retries it each frame until the clone exists.
        if (Singleton.flight && !Singleton.customize)
        {
            if (nose == null)
            {
                // Finds the spawned clone of the ship's third part; HealthLoss and TellGuiIDied
                // update its kill and combo counters.
                noseObject = GameObject.Find(Singleton.currentShip[2].name + "(Clone)");
                if (noseObject != null)
                {
                    nose = noseObject.GetComponent<SpecialScript>();
                }
            }
        }
    }

    void FindGuiObject()
    {
        if (theSparkGUI == null)
        {
            // Same retry pattern: Update searches each frame until a guiObject with SparksGUI is
            // found.
            GameObject tempGO = GameObject.Find("guiObject");
            if (tempGO != null)
            {
                theSparkGUI = tempGO.GetComponent<SparksGUI>();
            }
        }
    }

    void TutorialCheckEnemy()
    {
        // Reflect shields on layer 10 show tutorial 3 when they start or spawn.
        if ((hitType == HealthScript.hitEnum.ReflectShield && gameObject.layer == 10))
            TutorialGui.DisplayTutorial(3, true);
    }

    void TutorialCheckPlayer()
    {
        if (amPlayer == true)
        {
            TutorialGui.DisplayTutorial(2, true);
        }
    }

    void FlipWhenHit()
    {
        // Bosses and boss parts are never knocked back.
        if (!boss && !bossPart)
        {
            int direction;
            float playerY = Singleton.thePlayer.transform.position.y;

            // direction is +1 when the player is above and -1 otherwise, so the shift of direction
            // × -40 below moves the enemy vertically away from the player.
            if (playerY > transform.position.y)
            {
                direction = 1;
            }
            else
            {
                direction = -1;
            }

            // A hit wakes a dormant enemy.
            if (this.GetComponent<enemyBehaviour>() != null)
            {
                if (!this.GetComponent<enemyBehaviour>().active)
                {
                    this.GetComponent<enemyBehaviour>().active = true;
                }

                Camera.main.GetComponent<SpaceCamera>().CamShake(0.2f);
                // Mount enemies neither move nor turn. Others rotate twice, first by flipRotate
                // and then by 1.5 times it, so rotWhenHit 60 gives 2.5 × 60 = 150 degrees, signed
                // by direction.
                if (this.GetComponent<enemyBehaviour>().movementType != enemyBehaviour.moveEnum.Mount)
                {
                    if (this.GetComponent<enemyBehaviour>().movementType == enemyBehaviour.moveEnum.SineWave)
                        transform.position += new Vector3(0, direction * -40);
                    transform.Rotate(direction * flipRotate);
                    if (this.GetComponent<enemyBehaviour>().movementType == enemyBehaviour.moveEnum.Oscillate)
                        transform.position += new Vector3(0, direction * -40);
                    transform.Rotate(direction * (flipRotate * 1.5f));
                }
            }
        }
    }

    void ReflectBullet(Collision whichBullet)
    {
        // The bullet is retagged to this object's tag, and OnCollisionEnter ignores same-tag
        // colliders. Layers 8 and 12 are swapped, so the bullet stays inside the two bullet layers
        // that OnCollisionEnter checks.
        whichBullet.transform.tag = transform.tag;
        // Uses the ammo field that OnCollisionEnter sets just before the call.
        ammo.ChangeColor();
        ammo.PlayReflectSound();
        if (whichBullet.gameObject.layer == 8)
            whichBullet.gameObject.layer = 12;
        else if (whichBullet.gameObject.layer == 12)
            whichBullet.gameObject.layer = 8;

        Vector3 temp = whichBullet.contacts[0].normal;
        // Sends the bullet back along the reversed first contact normal at speed 400.
        whichBullet.rigidbody.velocity = temp * -400f;
    }

    //collision for player bullets when they enter the player
    void OnTriggerEnter(Collider other)
    {
        //specifically for the player to catch the player's bullet through triggers and colliders - latter for enemies
        if (other.transform.tag == "Player" && transform.tag == "enemy")
        {
            // This trigger path lets enemies take damage from player-tagged objects carrying
            // Ammunition; objects without it are ignored.
            ammo = other.gameObject.GetComponent<Ammunition>();
            if (ammo)
            {
                HealthLoss(ammo.damage);
            }
        }
    }

    //which tag am I?
    void OnCollisionEnter(Collision other)
    {//so you can't die in the middle of respawning
        // HealthLoss sets dead and Update clears it, so hits that land between a lethal hit and
        // the next Update are ignored.
        if (!dead)
        {
            // Remembered so that AbsorbShield smoke in HealthLoss spawns at the impacting object.
            killBullet = other.gameObject;
            //damage for player
            if (other.transform.tag == "enemy" && transform.tag == "Player" &&
                (other.gameObject.layer != 8 &&
                other.gameObject.layer != 12) &&
                !blastBullet && other.gameObject.GetComponent<HealthScript>())
            {
                otherHealth = other.gameObject.GetComponent<HealthScript>();

                //if shields
                if (flatShield && wephandler.shieldReady)
                {
                    otherHealth.HealthLoss(flatShieldDamage);
                    otherHealth.FlipWhenHit();
                    HealthLoss(3f);
                }
                //regular player body collision
                else if (hitType == HealthScript.hitEnum.Hull)//prevents abuse by using the spin
                {
                    HealthLoss(100);
                    otherHealth.HealthLoss(60f);
                }
            }
            // Everything below applies only when the other object is on screen.
            if (Singleton.CheckIfOnScreen(other.transform.position))
            {
                //check for burning actively
                if (other.transform.tag == "afterBurn")
                {
                    HealthLoss(other.transform.GetComponent<Mod_AfterBurn>().currentDamage);
                }
                //melee handler
                if (other.transform.tag == "melee")
                {
                    sword = other.gameObject.GetComponent<WeaponScript>();
                    // Active swords damage and knock back only non-player objects, then play their
                    // hit sound.
                    if (sword != null && sword.swordActive && transform.tag != "Player")
                    {
                        HealthLoss(sword.swordDamage);
                        FlipWhenHit();
                        sword.SwordHitSound();
                    }
                }

                //roll through tags of colliders
                else if (other.transform.tag != "melee")
                {
                    //sets to "other" tag - don't damage own type
                    string currentOtherTag = other.transform.tag;

                    // Colliders with the same tag never damage each other.
                    if (currentOtherTag != transform.tag)
                    {
                        //is it a bullet? 0 is no layer
                        if (other.gameObject.layer == 8 || other.gameObject.layer == 12)
                        {
                            ammo = other.gameObject.GetComponent<Ammunition>();

                            //shield logic
                            if (hitType == HealthScript.hitEnum.ReflectShield)
                            {
                                // Bullets that ignore mirrors are not reflected.
                                if (!ammo.ignoreMirror)
                                {
                                    ReflectBullet(other);
                                }
                            }
                            else
                            {
                                // Bullets are told whether their hit is lethal: HP 10 against
                                // damage 10 passes true, and against damage 4 passes false.
                                if (HP <= ammo.damage)
                                {
                                    ammo.DestroySelf(true);
                                }
                                else
                                {
                                    ammo.DestroySelf(false);
                                }
                            }
                            {
                                // This block runs after either branch, so non-destructible
                                // targets, reflect shields included, take ammo.damage; a
                                // destructible shield is killed outright only by mirror-ignoring
                                // bullets.
                                if (!destructibleShield)
                                {
                                    HealthLoss(ammo.damage);
                                }
                                else if (destructibleShield && ammo.ignoreMirror)
                                {
                                    ammo.DestroySelf(true);
                                    Kill(transform);
                                }
                            }
                        }
                    }
                }
            }
        }
    }

    IEnumerator ShieldRecharge()
    {
        // Player shields show red until the recharge ends.
        if (transform.tag == "Player")
        {
            SetToColor(Color.red);
        }

        // With shieldReady false, flat-shield ramming in OnCollisionEnter is off during the wait.
        wephandler.shieldReady = false;
        wephandler.shieldCharging = true;
        yield return new WaitForSeconds(shieldRechargeSeconds);

        if (transform.tag == "Player")
        {
            SetToColor(initColor);
        }

        // After shieldRechargeSeconds (5 by default) the shield refills to maxHP and is raised
        // again.
        HP = maxHP;
        wephandler.ShieldRaise(true);
        wephandler.shieldCharging = false;

        StopCoroutine("ShieldRecharge");
    }

    void OnDespawned()
    {
        //pool manager
        if (transform.tag == "enemy")
        {
            // Leaves the active enemy list on despawn; OnSpawned adds enemies back only when they
            // have a collider.
            Singleton.currentEnemies.Remove(this.gameObject);
        }
        // Stops a pending recharge, then restores HP and raises the shield, so a reused instance
        // starts with a full shield.
        StopCoroutine("ShieldRecharge");
        HP = maxHP;

        //stop shield
        if (wephandler)
        {
            wephandler.ShieldRaise(true);
            wephandler.shieldCharging = false;
        }
    }

    //on respawn blink
    IEnumerator RespawnInvul()
    {
        // The collider stays off for the whole blink, so the respawned object cannot be hit.
        collider.enabled = false;
        yield return new WaitForSeconds(.1f);

        // The end time is measured in real time since startup, so the blink lasts about invulTime
        // real seconds (3 after OnSpawned); each pass flips every renderer, then waits 0.1 s.
        float endTime = Time.realtimeSinceStartup + invulTime;

        while (Time.realtimeSinceStartup < endTime)
        {
            foreach (Renderer render in myRenders)
            {
                render.enabled = !render.enabled;
            }
            yield return new WaitForSeconds(.1f);
        }
        // All renderers end up enabled, whatever state the toggling stopped in.
        foreach (Renderer render in myRenders)
        {
            render.enabled = true;
        }
        collider.enabled = true;
    }

    public void Kill(Transform trans)
    {
        // Objects parented under PoolObj are returned to the pool. All others are handled by their
        // flags, and several flags may each act in turn.
        if (transform.parent == null || transform.parent.name != "PoolObj")
        {
            // Wave gizmo creatures are disabled in place instead of destroyed, and
            // imTakingYouWithMe is disabled with them.
            waveGizmo gizmo = transform.parent != null ? transform.parent.GetComponent<waveGizmo>() : null;

            if (gizmo)
            {
                if (imTakingYouWithMe != null)
                {
                    imTakingYouWithMe.SetActiveRecursively(false);
                }

                //deactivate gizmo object and reset position
                transform.parent.GetComponent<waveGizmo>().DespawnCreature();
                this.gameObject.gameObject.SetActiveRecursively(false);
                // Moves back to its start position (local to the wave) so the disabled gizmo
                // creature can be reused in place.
                transform.localPosition = startPosition;
            }
            if (bodyPart)
            {
                Singleton.currentEnemies.Remove(this.gameObject);
                this.gameObject.gameObject.SetActiveRecursively(false);
            }
            if (boss)
            {
                Singleton.currentEnemies.Remove(this.gameObject);
                // A boss destroys its whole parent object.
                Destroy(transform.parent.gameObject);
            }
            if (bossPart)
            {
                Singleton.currentEnemies.Remove(this.gameObject);
                Destroy(transform.gameObject);
            }
            if (player)
            {
                // The player despawns its parent from the pool.
                PoolManager.Pools["SinglePool"].Despawn(transform.parent);
            }
        }
        else
        {
            // Pooled objects despawn trans; in infinite mode the director's live enemy count drops
            // by one.
            PoolManager.Pools["SinglePool"].Despawn(trans);

            if (infmode)
                EndlessWaveDirector.currentAmountOfEnemy--;

        }
    }

    public void HealthLoss(float healthLost, bool offScreen = false)
    {
        // A damaged player without a flat shield loses its stored kills and combos, shakes the
        // camera and spawns the damage particle.
        if (amPlayer && !flatShield)
        {
            nose.kills = 0;
            nose.storedCombos = 0;
            nose.needsGUIReset = true;
            Camera.main.GetComponent<SpaceCamera>().CamShake(0.3f);
            PoolManager.Pools["SinglePool"].Spawn(playerDamageParticle.transform,
                transform.position, playerDamageParticle.transform.rotation);
        }

        //destroy if offscreen and 0 hp
        if (offScreen == true)
        {
            // Off-screen calls despawn at once, with no damage, death effects or sparks.
            PoolManager.Pools["SinglePool"].Despawn(this.gameObject.transform);
        }

        else if (!offScreen)
        {
            TutorialCheckPlayer();
            // Damage is applied only while HP stays above it; damage equal to HP or more leaves HP
            // as is and flags the object dead for Update.
            if (HP > healthLost)
            {
                HP -= healthLost;
                flashing = true;


                //spawn smoke for shield
                if (hitType == HealthScript.hitEnum.AbsorbShield)
                {
                    // Absorb shields puff smoke at the last colliding object, or at themselves
                    // when none was recorded.
                    PoolManager.Pools["SinglePool"].Spawn(smoke.transform, killBullet != null ? killBullet.transform.position : transform.position, Quaternion.identity);
                }
            }
            else
            {
                //flag for death
                if(!dead)//executes only once
                    dead = true;
            }
        }
    }


    void OneDeath(bool offScreen)
    {
        //cause an explosion because everything needs one
        if (hitType == HealthScript.hitEnum.Hull)
        {
            // offScreen true skips the sparks, effects, parent damage and GUI notice, leaving only
            // the color reset and removal.
            if (!offScreen)
            {
                //make a spark if possible
                if (transform.tag != "Player")
                {
                    MakeSpark();
                }

                //make smoke for enemies if active
                if (!stayOnDeath)
                {
                    if (deathCallsNeeded)
                    {
                        // Each deathCalls prefab is spawned at this position and rotation.
                        for (int i = 0; i < deathCalls.Length; i++)
                        {
                            PoolManager.Pools["SinglePool"].Spawn(deathCalls[i].transform, transform.position, transform.rotation);
                        }
                    }
                    //executes only once to avoid dupes
                    deathCallsNeeded = false;
                }
                //parent logic to apply damage if parented
                if (damageParent != 0)
                {
                    // A part's death chips the parent boss by damageParent, which can in turn set
                    // the parent's dead flag.
                    parentHealth.HealthLoss(damageParent);
                }

                Camera.main.GetComponent<SpaceCamera>().CamShake(0.3f);
                if (lastEnemy)
                {
                    // Killing an object marked lastEnemy ends the mission.
                    Singleton.missionEnd = true;
                }
                //tell gui I died to enable the timer
                TellGuiIDied();
            }
            SetToColor(initColor);
            //reset & despawn position
            if (!amPlayer)
            {
                // stayOnDeath enemies stay in place after death; only their color is reset.
                if (!stayOnDeath)
                {
                    Kill(transform);
                }
            }
            else //player
            {

                // The player removes its parent object, then logs the death with the endless theme
                // and wave, or with whole seconds since the level loaded.
                Kill(transform.parent);

                if (Application.loadedLevelName == "infLevel")
                {
                    Singleton.logEvent("death_infLevel", "theme_" + EndlessWaveDirector.currentThemeName, Singleton.currentInfWave);
                }
                else
                {
                    Singleton.logEvent("death_" + Application.loadedLevelName, "time_", Mathf.FloorToInt(Time.timeSinceLevelLoad));
                }

                //if ally manager is on, kill allies
                if (this.GetComponent<AllyManager>() != null)
                {
                    this.GetComponent<AllyManager>().ClearAllies();
                }
            }
        }
        //if it's a shield
        else if (wephandler)
        {
            wephandler.ShieldRaise(false);
            StartCoroutine("ShieldRecharge");
        }
    }

    void MakeSpark()
    {
        if (theSparkGUI != null)
        {
            // The position is cast to Vector2, which drops z.
            Vector2 enemyPosition = gameObject.transform.position;
            theSparkGUI.SpawnSpark(enemyPosition, sparkValue);
        }
    }

    //shield
    void RestoreHealth()
    {
        // Regenerates 3 HP each time shieldRestoreTimer passes 0.3 s; HP can end above maxHP, so
        // 99 becomes 102.
        if (HP < maxHP)
        {
            if (shieldRestoreTimer < shieldRestoreTime)
            {
                shieldRestoreTimer += Time.deltaTime;
            }
            else
            {
                HP += 3;
                shieldRestoreTimer = 0;
            }
        }
    }

    void TimedSmokes()
    {
        smokeTimer += Time.deltaTime;
        // Accumulates frame time and spawns damage smoke every 0.3 s.
        if (smokeTimer >= .3f)
        {
            PoolManager.Pools["SinglePool"].Spawn(smoke.transform, transform.position, transform.rotation);
            smokeTimer = 0;
        }
    }

    void ColorShield()
    {
        // Green and blue follow the HP fraction: 50 of 100 gives (1, 0.5, 0.5), fading toward red
        // as HP drops.
        shieldColorFloat = HP / maxHP;
        shieldColor = new Color(1, shieldColorFloat, shieldColorFloat, 1);

        // Absorb shields on the player get a steady tint; reflect shields flicker between
        // mirrorColor and the tint.
        if (hitType != HealthScript.hitEnum.ReflectShield && HP < maxHP && transform.tag == "Player")
        {
            SetToColor(shieldColor);
        }
        if (hitType == HealthScript.hitEnum.ReflectShield)//color renders for use
        {
            Flash(mirrorColor, shieldColor);
        }
    }

    void SetToColor(Color whichColor)
    {
        for (int i = 0; i < myRenders.Count; i++)
        {
            // This overload colors only renderers visible to some camera; hidden ones keep their
            // old color.
            if (myRenders[i] != null && myRenders[i].renderer.isVisible)
            {
                myRenders[i].material.color = whichColor;
            }
        }
    }

    //for when turning off flash
    void SetToColor(Color whichColor, bool setOnce)
    {
        for (int i = 0; i < myRenders.Count; i++)
        {
            // Unlike the other overload, this one ignores visibility, so the end of a flash
            // restores every renderer; with setOnce false it changes nothing.
            if (myRenders[i] != null && setOnce)
            {
                myRenders[i].material.color = whichColor;
            }
        }
    }

    //IF one of them is called before it can be set in time, delete it
    void CheckFlashRenders()
    {
        for (int i = 0; i < myRenders.Count; i++)
        {
            if (myRenders[i] == null)
            {
                myRenders.RemoveAt(i);
                // Stepping back keeps the element shifted into slot i from being skipped.
                i--;
            }
        }
    }




    void Flash(Color color1, Color color2)
    {
        // Counts time in 20 ms steps; colors swap only on frames whose rounded count is a multiple
        // of 3, and myColor remembers which color was set last.
        float floorcounter = Mathf.Round(Time.time * 50);

        if (floorcounter % 3 == 0)
        {
            if (myColor == 2)
            {
                SetToColor(color1);
                myColor = 1;
            }
            else
            {
                SetToColor(color2);
                myColor = 2;
            }
        }
    }

    void Update()
    {
        // Nothing runs outside flight, in customize mode or while paused, so damage flags wait
        // until play resumes.
        if (Singleton.flight && !Singleton.customize && Time.timeScale > 0)
        {
            FindNoseObject();
            FindGuiObject();


            if (dead)
            {
                // Cleared before OneDeath so that one lethal hit yields exactly one death.
                dead = false;
                OneDeath(false);
            }

            //special shield conditions
            if (hitType != hitEnum.Hull)
            {
                RestoreHealth();
                ColorShield();
            }

            //damage flash
            if (flashing && hitType == hitEnum.Hull && !dead)
            {
                // The renderer list is cleaned once, at the start of each flash.
                if (flashTimer == flashTime)
                {
                    CheckFlashRenders();
                }

                Flash(Color.red, initColor);
                flashTimer--;
            }
            // After flashTime frames (20 by default) flashing ends and initColor is restored on
            // all renderers.
            if (flashTimer <= 0)
            {
                flashing = false;
                flashTimer = flashTime;
                SetToColor(initColor, true);
            }
        }
    }
    public void TellGuiIDied()
    {
        // An enemy death adds a kill to the nose part; a player death takes one life, but only
        // while playerDead is not yet set.
        if (!amPlayer)
        {
            nose.kills++;
        }
        else
        {
            if (!Singleton.playerDead)
            {
                print("player Died");
                Singleton.playerDead = true;//gui shows the timer
                Singleton.lives--;
            }
        }

        //command kill summons if it's a summoner
        if (this.GetComponent<WaveSummoner>() != null)
        {
            print("a summoner died:  killing summons");
            this.GetComponent<WaveSummoner>().KillSummons();
        }
    }
}
