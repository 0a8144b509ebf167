/*
 * Turns on-screen button presses into player actions: movement and attack flags are written into
 * PlayerAction's static fields, while weapon cycling, energy purchase and firing happen here.
 * Weapons live in two parallel static lists, ids and remaining energy, both indexed by
 * weaponIndex. PunchOn fires the single-shot guns, bombs and rockets once per press, and Update
 * fires weapon id 13 continuously while the punch flag stays set. Pressing with no energy converts
 * gold into energy through BuyBullet. OnGUI draws the pause menu after Restart, or the game-over
 * panel once PlayerAction.isDestroy is set, freezing time until a button is chosen, and
 * FixedUpdate swaps the music once enemyTotal reaches 38.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class ButtonAction : MonoBehaviour {

    public Texture goldImage;
    public Texture stickmanRed;
    public Texture stickmanGreen;
    public Texture stickmanBlue;
    public Texture gameOver;
    public Image weaponImage;
    public GameObject sword;
    public GameObject player;
    public GameObject bulletSmall;
    public GameObject bulletAK;
    public Sprite[] weaponListImage;
    /// <summary>
    /// Weapon ids in cycling order; Start fills it with 0 to 14 in sequence, so each entry equals
    /// its own index.
    /// </summary>
    public static List<int> listWeapon;
    /// <summary>
    /// Remaining energy per weapon, kept at the same index as listWeapon; each shot, bomb or rocket
    /// volley spends one unit.
    /// </summary>
    public static List<int> listWeaponEnergy;
    /// <summary>
    /// Static like the counters below, so the value outlives scene loads and is shared by every
    /// instance until Start resets it.
    /// </summary>
    public static int weaponIndex;
    public static int goldTotal;
    public static int enemyTotal;
    /// <summary>
    /// Maximum hits per second for the firing gates; 100 gives at least 0.01 seconds between hits.
    /// </summary>
    public float hitRateLight=100f;
    /// <summary>
    /// Shots per second for the single-shot guns in PunchOn; 3 gives at least one third of a second
    /// between shots.
    /// </summary>
    public float effectSpawRateLight=3;

    public Material[] weaponMaterial;
    private float timetoSpawEffectLight;
    private float timetoSpawEffectAK;
    private float timeToHitLight;
    public Sprite bombSprite;
    public static bool isAK47=true;

    public AudioClip menuClick;
    public AudioClip quitClick;
    public AudioClip resumeClick;
    public AudioClip restartClick;
    public AudioClip loadBullet;
    public AudioClip loadSword;
    public AudioClip throwBombSound;
    public AudioClip plash;
    public AudioClip smallGunSound1;
    public AudioClip smallGunSound2;
    public AudioClip shotGunSound;
    public AudioClip flashGunSound1;
    public AudioClip flashGunSound2;
    public AudioClip flashGunSound3;
    public AudioClip flashGunSound4;
    public AudioClip rateUs;

    public AudioClip backgroundMusic2;
    public AudioClip menuMusic;
    public AudioClip ak47;

    public SpriteRenderer bg1;
    public SpriteRenderer bg2;
    public SpriteRenderer bg3;
    public GameObject fadeOut;
    /// <summary>
    /// Set once a game-over button is chosen, so the panel stops drawing and its buttons cannot
    /// fire again.
    /// </summary>
    private bool isEnd;

    public GameObject circle;
    public GameObject rocketRed;
    public GameObject rocketBlue;
    /// <summary>
    /// True while the pause menu is open; set by Restart and cleared by any of the menu's buttons.
    /// </summary>
    private bool isRestart;
    /// <summary>
    /// 0 means no colour picked yet; 1, 2 and 3 are red, green and blue for the menu background,
    /// stickman icon and score text.
    /// </summary>
    private int chosenColor;
    /// <summary>
    /// Keeps FixedUpdate from restarting the second track on every physics step.
    /// </summary>
    private bool isChangeMusic;


    /// <summary>
    /// Resets the shared statics whenever this component starts, so a reloaded scene begins with no
    /// gold, no kills and the sword selected.
    /// </summary>
    void Start()
    {
        isEnd = false;
        goldTotal = 0;
        enemyTotal = 0;
        weaponIndex = 0;
        listWeapon = new List<int>();
        listWeaponEnergy = new List<int>();

        // first weapon is sword
        listWeapon.Add(0);

        // create list all weapon in game.
        listWeapon.Add(1);
        listWeapon.Add(2);
        listWeapon.Add(3);
        listWeapon.Add(4);
        listWeapon.Add(5);
        listWeapon.Add(6);
        listWeapon.Add(7);

        listWeapon.Add(8);
        listWeapon.Add(9);
        listWeapon.Add(10);
        listWeapon.Add(11);
        listWeapon.Add(12);
        listWeapon.Add(13);

        listWeapon.Add(14);

        

        
        // Starting energy, one entry per id in the same order: 0 for the sword, 25 for ids 1 to 6,
        // 5 for id 7, then 4, 3, 2, 1, 1 for ids 8 to 12, 10 for id 13 and 2 for id 14.
        listWeaponEnergy.Add(0);

        listWeaponEnergy.Add(25);
        listWeaponEnergy.Add(25);
        listWeaponEnergy.Add(25);
        listWeaponEnergy.Add(25);
        listWeaponEnergy.Add(25);
        listWeaponEnergy.Add(25);

        listWeaponEnergy.Add(5);

        listWeaponEnergy.Add(4);
        listWeaponEnergy.Add(3);
        listWeaponEnergy.Add(2);
        listWeaponEnergy.Add(1);
        listWeaponEnergy.Add(1);

        listWeaponEnergy.Add(10);

        listWeaponEnergy.Add(2);
    }

    /// <summary>
    /// The On and Off pairs below mirror press and release; each release also clears the matching
    /// hold flag, so a held action cannot outlast the finger.
    /// </summary>
    public void LeftClickOn()
    {
        PlayerAction.isLeft = true;
    }

    public void LeftClickOff()
    {
        PlayerAction.isLeft = false;
        PlayerAction.isHoldLeft = false;
    }

    public void RightClickOn()
    {
        PlayerAction.isRight = true;
    }

    public void RightClickOff()
    {
        PlayerAction.isRight = false;
        PlayerAction.isHoldRight = false;
    }

    /// <summary>
    /// Spends as much gold as buys whole units for the current weapon, leaving the remainder: ids 1
    /// to 7 cost 30 each, ids 8 to 12 cost 300, id 13 costs 50 and id 14 costs 400. With 95 gold on
    /// id 7, 95 / 30 is 3 units and gold drops to 5. The sword, id 0, buys nothing.
    /// </summary>
    public void BuyBullet()
    {
        
        
        if (listWeapon[weaponIndex] >= 1 && listWeapon[weaponIndex] <= 7)
        {
            listWeaponEnergy[weaponIndex] += goldTotal / 30;
            goldTotal = goldTotal - ((goldTotal / 30) * 30);
        }
        else if (listWeapon[weaponIndex] >= 8 && listWeapon[weaponIndex] <= 12)
        {
            listWeaponEnergy[weaponIndex] += goldTotal / 300;
            goldTotal = goldTotal - ((goldTotal / 300) * 300);
        }
        //AK
        else if (listWeapon[weaponIndex] == 13)
        {
            listWeaponEnergy[weaponIndex] += goldTotal / 50;
            goldTotal = goldTotal - ((goldTotal / 50) * 50);
        }
        //Rocket
        else if(listWeapon[weaponIndex]==14)
        {
            listWeaponEnergy[weaponIndex] += goldTotal / 400;
            goldTotal = goldTotal - ((goldTotal / 400) * 400);
        }
    }

    /// <summary>
    /// Ignored after the player is destroyed, so the weapon cannot change behind the game-over
    /// panel.
    /// </summary>
    public void ChangeWeapon()
    {
        if (PlayerAction.isDestroy) 
        {
            return;
        }

        weaponIndex++;
        // Wraps back to the sword after the last weapon, so presses cycle 0, 1, …, 14, 0.
        if (weaponIndex >= listWeapon.Count)
        {
            weaponIndex = 0;
        }

        // The sprite array is indexed by weapon id, not by list position.
        weaponImage.sprite = weaponListImage[listWeapon[weaponIndex]];

        sword.GetComponent<SpriteRenderer>().sprite = weaponListImage[listWeapon[weaponIndex]];
        // The sword keeps whatever trail material it had; other indices use weaponMaterial[index -
        // 1] while that index exists and weaponMaterial[2] beyond it. With four materials, index 3
        // takes material 2 and index 5 also falls back to material 2.
        if (weaponIndex != 0)
        {
            if (weaponIndex <= weaponMaterial.Length-1)
            {
                
                sword.GetComponent<TrailRenderer>().material = weaponMaterial[weaponIndex-1];
            }
            else 
            {
                sword.GetComponent<TrailRenderer>().material = weaponMaterial[2];
            }
        }

        // Ids 1 to 6 play the blade sound and ids 7 to 14 the reload sound; the sword switches
        // silently.
        if (listWeapon[weaponIndex] >= 1 && listWeapon[weaponIndex] <= 6)
        {
            audio.PlayOneShot(loadSword, 1.0f);
        }
        else if (listWeapon[weaponIndex] >= 7 && listWeapon[weaponIndex]<=14)
        {
            audio.PlayOneShot(loadBullet, 1.0f);
        }
    }
    /// <summary>
    /// Spawns one bulletSmall 0.1 ahead of the sword in the facing direction and 0.35 higher, at z
    /// -3, and pushes it with a force built from its own position.
    /// </summary>
    private void createBullet() 
    {
        Vector3 pos = sword.transform.position;
        if (player.transform.localScale.x < 0)
        {
            pos.x -= 0.1f;
        }
        else
        {
            pos.x += 0.1f;
        }
        pos.z = -3f;
        pos.y += 0.35f;
        GameObject bullet = (GameObject)Instantiate(bulletSmall, pos, sword.transform.rotation);

        // Ids above 8 get a 4.5-wide trail and a 1 by 1 collider, and ids 9, 10 and 11 take
        // materials 0, 1 and 3.
        if (listWeapon[weaponIndex] > 8)
        {
            bullet.GetComponent<TrailRenderer>().startWidth = 4.5f;
            bullet.GetComponent<TrailRenderer>().endWidth = 4.5f;

            Vector2 size = bullet.GetComponent<BoxCollider2D>().size;
            size.x = 1;
            size.y = 1;
            bullet.GetComponent<BoxCollider2D>().size = size;

            switch (listWeapon[weaponIndex])
            {
                case 9:
                    bullet.GetComponent<TrailRenderer>().material = weaponMaterial[0];
                    break;
                case 10:
                    bullet.GetComponent<TrailRenderer>().material = weaponMaterial[1];
                    break;
                case 11:
                    bullet.GetComponent<TrailRenderer>().material = weaponMaterial[3];
                    break;
            }
        }
        

        bullet.transform.LookAt(pos);

        // A negative x scale means the player faces left, so the force and the bullet sprite are
        // mirrored. At pos (2, 1) the force is (1414, 7) facing right and (-1414, 7) facing left.
        if (player.transform.localScale.x < 0)
        {
            bullet.GetComponent<Rigidbody2D>().AddForce(new Vector3(-(pos.x +200), pos.y, 0) * 7);
            bullet.transform.localScale = new Vector3(-bullet.transform.localScale.x, bullet.transform.localScale.y, bullet.transform.localScale.z);
        }
        else
        {
            bullet.GetComponent<Rigidbody2D>().AddForce(new Vector3(pos.x + 200, pos.y, 0) * 7);
        }
    }

    /// <summary>
    /// Like createBullet, but the AK prefab spawns 0.3 ahead with no height lift and gets (pos.x +
    /// 300) times 5 of horizontal force; Update calls it for id 13.
    /// </summary>
    private void creatAKBullet() 
    {
        Vector3 pos = sword.transform.position;
        if (player.transform.localScale.x < 0)
        {
            pos.x -= 0.3f;
        }
        else
        {
            pos.x += 0.3f;
        }
        pos.z = -3f;

        GameObject bullet = (GameObject)Instantiate(bulletAK, pos, sword.transform.rotation);

        bullet.transform.LookAt(pos);

        if (player.transform.localScale.x < 0)
        {
            bullet.GetComponent<Rigidbody2D>().AddForce(new Vector3(-(pos.x + 300), pos.y, 0) * 5);
            bullet.transform.localScale = new Vector3(-bullet.transform.localScale.x, bullet.transform.localScale.y, bullet.transform.localScale.z);
        }
        else
        {
            bullet.GetComponent<Rigidbody2D>().AddForce(new Vector3(pos.x + 300, pos.y, 0) * 5);
        }
    }



    
    /// <summary>
    /// Marks every object tagged Enemy with a circle named "Circle" plus its index, records that
    /// index in Rocket.listCircle, then launches one rocket per enemy from the player.
    /// </summary>
    private IEnumerator creatPowerRocket() 
    {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < enemies.Length; i++)
        {
            GameObject enemy = enemies[i];
            GameObject cirleObject=(GameObject)Instantiate(circle, enemy.transform.position, circle.transform.localRotation);
            cirleObject.name = "Circle" + i;
            Rocket.listCircle.Add(i);
        }
        
        if (player != null)
        {
            for (int i = 0; i < enemies.Length; i++)
            {
                // Even indices take the red prefab and odd ones the blue; each rocket's y rotation
                // is index times 20, so the first three are at 0, 20 and 40 degrees. The rotation
                // is written onto the prefab's transform before Instantiate copies it.
                if (i % 2 == 0)
                {
                    Vector3 rocketRotation = rocketRed.transform.localRotation.eulerAngles;
                    rocketRotation.y =( i)*20;
                    rocketRed.transform.localRotation = Quaternion.Euler(rocketRotation);
                    Instantiate(rocketRed, player.transform.position, rocketRed.transform.localRotation);
                }
                else
                {
                    Vector3 rocketRotation = rocketRed.transform.localRotation.eulerAngles;
                    rocketRotation.y = (i) * 20;
                    rocketBlue.transform.localRotation = Quaternion.Euler(rocketRotation);
                    Instantiate(rocketBlue, player.transform.position, rocketBlue.transform.localRotation);
                }
            }
        }

        // One unit is spent per volley, whatever the enemy count, and none when no enemies were
        // found.
        if (enemies.Length > 0) 
        {
            listWeaponEnergy[weaponIndex]--;
        }

        yield return new WaitForSeconds(3);
    }

    /// <summary>
    /// Throws a bomb: a bulletSmall with the bomb sprite and isBomb set, given gravity and a
    /// velocity from throwBomb aimed 30 units ahead and 32 below the spawn point.
    /// </summary>
    private void createBomb() 
    {
        Vector3 target;
        Vector3 pos = sword.transform.position;
        if (player.transform.localScale.x < 0)
        {
            pos.x -= 0.1f;
        }
        else
        {
            pos.x += 0.1f;
        }
        pos.z = -3f;
        pos.y += 0.35f;

        GameObject bullet = (GameObject)Instantiate(bulletSmall, pos, sword.transform.rotation);
        bullet.GetComponent<SpriteRenderer>().sprite = bombSprite;
        bullet.GetComponent<BulletDestroyScript>().isBomb = true;
        bullet.transform.LookAt(pos);
        bullet.transform.localScale = new Vector3(1, 1, 1);
        if (player.transform.localScale.x < 0)
        {
            target = new Vector3(pos.x-30, pos.y-32, pos.z);
            bullet.GetComponent<Rigidbody2D>().gravityScale = 1f;
            bullet.GetComponent<Rigidbody2D>().velocity = throwBomb(target);
            bullet.transform.localScale = new Vector3(-bullet.transform.localScale.x, bullet.transform.localScale.y, bullet.transform.localScale.z);
        }
        else
        {
            target = new Vector3(pos.x + 30, pos.y - 32, pos.z);
            bullet.GetComponent<Rigidbody2D>().gravityScale = 1f;
            bullet.GetComponent<Rigidbody2D>().velocity = throwBomb(target);
        }
    }
    /// <summary>
    /// Returns a launch velocity along a 45-degree line toward the target's horizontal direction,
    /// with the speed whose arc passes through the target: sqrt(g d^2 / (d - h)) for a horizontal
    /// distance d and height difference h. For example, with g at 9.81, 30 across and 32 down gives
    /// about 11.9.
    /// </summary>
    private Vector2 throwBomb(Vector3 target)
    {
        // Measured from the sword rather than from the offset spawn point, so the arc starts from
        // the sword's position.
        Vector3 toTarget = target - sword.transform.position;

        float gravity = Physics2D.gravity.magnitude;
        float targetY = toTarget.y;

        // set y to zero because of the maths
        toTarget.y = 0;

        // distance's length
        float distance = toTarget.magnitude;

        // Setting y equal to the flat distance makes the direction rise at 45 degrees before it is
        // scaled.
        toTarget.y = distance;

        // The flat distance here includes any z difference. With the fixed targets 32 below,
        // targetY is negative, so the denominator is distance plus a positive amount and the
        // root's argument stays positive.
        float velocity = Mathf.Sqrt(gravity * distance * distance / (distance - targetY));

        // speed * normalized
        return velocity * toTarget.normalized;
    }

    /// <summary>
    /// Fires weapon id 13 continuously while the punch button is held and energy remains, at most
    /// once per frame and at most hitRateLight times a second.
    /// </summary>
    void Update() {
        if (PlayerAction.isPunch && listWeapon[weaponIndex] == 13 && listWeaponEnergy[weaponIndex] > 0 && Time.time >= timeToHitLight)
        {
            timeToHitLight = Time.time + 1 / hitRateLight;
            if (Time.time >= timetoSpawEffectLight)
            {
                // This timer is set to the current time with no delay, so a bullet spawns whenever
                // the hit gate above lets one through.
                timetoSpawEffectLight = Time.time;
                creatAKBullet();
                audio.PlayOneShot(ak47, 1.0f);
            }
            // Energy falls by one per 0.15 seconds of firing rather than per bullet, so the
            // starting 10 units last about 1.5 seconds of holding.
            if (Time.time >= timetoSpawEffectAK)
            {
                timetoSpawEffectAK = Time.time + 0.15f;
                listWeaponEnergy[weaponIndex]--;
            }
        }
    }

    /// <summary>
    /// Handles a press for the current weapon. Ids 7 to 12 fire once per press through the two rate
    /// gates; id 14 fires a rocket volley; id 13 only sets the punch flag here, and Update does the
    /// firing. The sword does nothing more, and ids 1 to 6 only buy energy when theirs is used up.
    /// </summary>
    public void PunchOn()
    {
        PlayerAction.isPunch = true;

        if (listWeapon[weaponIndex] > 0)
        {

            if (listWeapon[weaponIndex] > 6)
            {
                if (listWeapon[weaponIndex] != 13 && listWeapon[weaponIndex]!=14)
                {
                    if (Time.time >= timeToHitLight)
                    {
                        timeToHitLight = Time.time + 1 / hitRateLight;
                        if (Time.time >= timetoSpawEffectLight)
                        {
                            // This gate is consumed even when there is no energy, so reloading is
                            // rate-limited the same way as firing.
                            timetoSpawEffectLight = Time.time + 1 / effectSpawRateLight;
                            if (listWeaponEnergy[weaponIndex] > 0)
                            {
                                // Id 12 throws a bomb instead of a bullet; every other id in 7 to
                                // 11 spawns a bullet and plays its own sound.
                                if (listWeapon[weaponIndex] != 12)
                                {
                                    createBullet();
                                    switch (listWeapon[weaponIndex])
                                    {
                                        case 7:
                                            audio.PlayOneShot(smallGunSound1, 1.0f);
                                            break;
                                        case 8:
                                            audio.PlayOneShot(smallGunSound2, 1.0f);
                                            break;
                                        case 9:
                                            audio.PlayOneShot(shotGunSound, 1.0f);
                                            break;
                                        case 10:
                                            audio.PlayOneShot(flashGunSound3, 1.0f);
                                            break;
                                        case 11:
                                            audio.PlayOneShot(flashGunSound4, 1.0f);
                                            break;
                                        //AK47
                                        case 13:
                                            audio.PlayOneShot(flashGunSound4, 1.0f);
                                            break;
                                    }
                                }
                                else
                                {
                                    createBomb();
                                    audio.PlayOneShot(throwBombSound, 1.0f);
                                }
                                listWeaponEnergy[weaponIndex]--;
                            }
                            else
                            {
                                // With no energy the press plays the reload sound and converts
                                // gold instead of firing.
                                audio.PlayOneShot(loadBullet, 1.0f);
                                BuyBullet();
                            }
                        }
                    }
                }
                else
                {
                    if (listWeapon[weaponIndex] == 14 && listWeaponEnergy[weaponIndex] > 0)
                    {
                        audio.PlayOneShot(flashGunSound4, 1.0f);
                        StartCoroutine(creatPowerRocket());
                    }

                    // Covers both ids 13 and 14, so an empty id 13 can buy energy on a press even
                    // though Update does its firing.
                    if (listWeaponEnergy[weaponIndex] <= 0)
                    {
                        audio.PlayOneShot(plash, 1.0f);
                        BuyBullet();
                    }
                }
            }
            else if (listWeaponEnergy[weaponIndex] <= 0)
            {
                audio.PlayOneShot(plash, 1.0f);
                BuyBullet();
            }
        }
    }

    /// <summary>
    /// Clearing isPunch here is what stops Update's continuous firing.
    /// </summary>
    public void PunchOff()
    {
        PlayerAction.isPunch = false;
        PlayerAction.isHoldPunch = false;
        isAK47 = false;
    }

    public void KickOn()
    {
        PlayerAction.isKick = true;
    }

    public void KickOff()
    {
        PlayerAction.isKick = false;
        PlayerAction.isHoldKick = false;
    }

    public void JumbOn()
    {
        PlayerAction.isJumb = true;
    }

    public void JumbOff()
    {
        PlayerAction.isJumb = false;
    }

    /// <summary>
    /// Loads the scene at build index 0.
    /// </summary>
    public void Retart()
    {
        Application.LoadLevel(0);
    }

    /// <summary>
    /// Random.Range with integers excludes the upper bound, so the roll is 0 to 30: 1 to 10 (10 of
    /// 31) sets fire kick, 11 to 20 (10 of 31) sets thunder, and 0 or 21 to 30 (11 of 31) sets
    /// power.
    /// </summary>
    public void PowerOn()
    {
        int random = Random.Range(0, 31);
        if (random >= 1 && random <= 10)
        {
            PlayerAction.isFireKick = true;
        }
        else if(random>=11 && random<=20)
            {
            PlayerAction.isThunder = true;
            }
        else
        {
            PlayerAction.isPower = true;
        }
    }

    /// <summary>
    /// Clears all three power flags, whichever PowerOn chose.
    /// </summary>
    public void PowerOff()
    {
        PlayerAction.isPower = false;
        PlayerAction.isThunder = false;
        PlayerAction.isFireKick = false;
    }

    /// <summary>
    /// Opens the pause menu by setting isRestart, which OnGUI picks up; refused after the player is
    /// destroyed so it cannot cover the game-over panel.
    /// </summary>
    public void Restart()
    {
        if (PlayerAction.isDestroy) 
        {
            return;
        }
        isRestart = true;

        audio.Pause();
        audio.PlayOneShot(menuClick, 1.0f);
        
    }
    /// <summary>
    /// Runs once or more per frame; both panels set timeScale to 0 on every call, so gameplay stays
    /// frozen until a button restores it.
    /// </summary>
    public void OnGUI()
    {
        if (isRestart)
        {
            Time.timeScale = 0;
            GUIStyle buttonStyle = GUI.skin.button;

            // The colour is picked on the first call and only applied from the next call on, so
            // the first drawn frame uses the default background.
            if (chosenColor == 0)
            {
                chosenColor = Random.Range(1, 4);
            }
            else
            {
                switch (chosenColor)
                {
                    case 1:
                        GUI.backgroundColor = Color.red;
                        break;
                    case 2:
                        GUI.backgroundColor = Color.green;
                        break;
                    case 3:
                        GUI.backgroundColor = Color.blue;
                        break;
                }
            }

            // These settings change the shared GUI.skin.button style itself, so they carry over to
            // every default button afterwards. On a screen whose short side is 1080 the font size
            // is 98.
            buttonStyle.fontSize = (Mathf.Min(Screen.height, Screen.width) / 11);
            buttonStyle.fontStyle = FontStyle.Bold;
            buttonStyle.font = (Font)Resources.Load("Fonts/BradBunR");
            

            // The three buttons share one column, a fifth of the screen wide and centred; RESUME
            // sits an eighth of the height above the middle, RESTART at the middle and QUIT an
            // eighth below.
            if (GUI.Button(new Rect(Screen.width / 2 - Screen.width/10 , Screen.height / 2 + Screen.height / 8 , Screen.width / 5, Screen.height /10),"QUIT"))
            {
                // PlayerPrefs are wiped before ShowApp is written, so that key survives; the
                // reverse order would erase it.
                PlayerPrefs.DeleteAll();
                Time.timeScale = 1;
                isRestart = false;
                chosenColor = 0;
                audio.PlayOneShot(quitClick, 1.0f);
                PlayerPrefs.SetInt("ShowApp", 1);
                StartCoroutine(ReloadLevel("Backscreen"));
            }
            if (GUI.Button(new Rect(Screen.width / 2 - Screen.width / 10, Screen.height / 2, Screen.width / 5, Screen.height / 10), "RESTART"))
            {
                // The chosen colour is handed to Fade.backgroundColor before the scene reloads,
                // since this component's own fields are reset by the load.
                PlayerPrefs.DeleteAll();
                Time.timeScale = 1;
                isRestart = false;
                if (chosenColor != 0) 
                {
                    switch (chosenColor)
                    {
                        case 1:
                            Fade.backgroundColor = 1;
                            break;
                        case 2:
                            Fade.backgroundColor = 2;
                            break;
                        case 3:
                            Fade.backgroundColor = 3;
                            break;
                    }
                }
                chosenColor = 0;
                audio.PlayOneShot(restartClick, 1.0f);
                StartCoroutine(ReloadLevel("AngerStick"));
            }

            if (GUI.Button(new Rect(Screen.width / 2 - Screen.width / 10, Screen.height / 2 - Screen.height / 8, Screen.width / 5, Screen.height / 10), "RESUME"))
            {
                isRestart = false;
                chosenColor = 0;
                Time.timeScale = 1;
                audio.PlayOneShot(resumeClick, 1.0f);
                // Restarts the clip that Restart paused.
                audio.Play();
            }
        }
        else if (PlayerAction.isDestroy && !isEnd)
        {
            Time.timeScale = 0;
            GUIStyle headerScoreStyle = GUI.skin.box;
            headerScoreStyle.fontSize = (Mathf.Min(Screen.height, Screen.width) / 12);
            headerScoreStyle.fontStyle = FontStyle.Bold;
            headerScoreStyle.font = (Font)Resources.Load("Fonts/BradBunR");


            GUIStyle buttonStyle = GUI.skin.button;

            // Same deferred colour pick as the pause menu; the stickman icon in the chosen colour
            // appears from the second call on.
            if (chosenColor == 0)
            {
                chosenColor = Random.Range(1, 4);
            }
            else 
            {
                switch (chosenColor)
                {
                    case 1:
                        GUI.backgroundColor = Color.red;
                        GUI.DrawTexture(new Rect(Screen.width / 2 - Screen.width / 10, Screen.height / 2 - Screen.height / 15, Screen.width / 18, Screen.height / 10), stickmanRed);
                        break;
                    case 2:
                        GUI.backgroundColor = Color.green;
                        GUI.DrawTexture(new Rect(Screen.width / 2 - Screen.width / 10, Screen.height / 2 - Screen.height / 15, Screen.width / 18, Screen.height / 10), stickmanGreen);
                        break;
                    case 3:
                        GUI.backgroundColor = Color.blue;
                        GUI.DrawTexture(new Rect(Screen.width / 2 - Screen.width / 10, Screen.height / 2 - Screen.height / 15, Screen.width / 18, Screen.height / 10), stickmanBlue);
                        break;
                }
            }

            

            buttonStyle.fontSize = (Mathf.Min(Screen.height, Screen.width) / 12);
            buttonStyle.fontStyle = FontStyle.Bold;
            buttonStyle.font = (Font)Resources.Load("Fonts/BradBunR");
          
            GUI.DrawTexture(new Rect(Screen.width / 2 - (Screen.width /2.5f) / 2, Screen.height / 2 - Screen.height / 3, Screen.width / 2.5f, Screen.height / 8), gameOver);
            GUI.color = Color.white;
            // The three buttons share one row a fifth of the height below the middle: RATE US is
            // shifted left by width / 4.5, TRY AGAIN is centred and QUIT is shifted right by the
            // same amount.
            if (GUI.Button(new Rect(Screen.width / 2 - Screen.width / 10 + Screen.width/4.5f, Screen.height / 2 + Screen.height / 5, Screen.width / 5, Screen.height / 10), "QUIT") && !isEnd)
            {

                Time.timeScale = 1;
                // isDestroy is cleared and isEnd set, so the panel disappears and the buttons
                // cannot fire again while the scene loads.
                PlayerAction.isDestroy = false;
                isEnd = true;
                isRestart = false;
                chosenColor = 0;
                audio.PlayOneShot(quitClick, 1.0f);
                PlayerPrefs.SetInt("ShowApp", 1);
                StartCoroutine(ReloadLevel("Backscreen"));
            }
            if (GUI.Button(new Rect(Screen.width / 2 - Screen.width / 10, Screen.height / 2 + Screen.height / 5, Screen.width / 5, Screen.height / 10), "TRY AGAIN") && !isEnd)
            {
                Time.timeScale = 1;
                PlayerAction.isDestroy = false;
                isEnd = true;
                isRestart = false;
                if (chosenColor != 0)
                {
                    switch (chosenColor)
                    {
                        case 1:
                            Fade.backgroundColor = 1;
                            break;
                        case 2:
                            Fade.backgroundColor = 2;
                            break;
                        case 3:
                            Fade.backgroundColor = 3;
                            break;
                    }
                }
                chosenColor = 0;
                audio.PlayOneShot(restartClick, 1.0f);
                StartCoroutine(ReloadLevel("AngerStick"));
            }

            // Has no isEnd check and changes no state, so it can be pressed repeatedly; it opens
            // the store page in the system browser.
            if (GUI.Button(new Rect(Screen.width / 2 - Screen.width / 10 - Screen.width / 4.5f, Screen.height / 2 + Screen.height / 5, Screen.width / 5, Screen.height / 10), "RATE US"))
            {
                audio.PlayOneShot(rateUs, 1.0f);
                Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
            }

            GUIStyle headerStyle = GUI.skin.label;
            headerStyle.fontSize = (Mathf.Min(Screen.height, Screen.width) / 12);
            headerStyle.fontStyle = FontStyle.Bold;
            headerStyle.font = (Font)Resources.Load("Fonts/BradBunR");
            headerStyle.alignment = TextAnchor.MiddleLeft;

            // Shows the gold collected this round beside the gold icon drawn below it.
            GUI.Label(new Rect(Screen.width / 2, Screen.height / 2 - Screen.height / 6, Screen.width / 5, Screen.height / 10), "X" + ("   " + goldTotal));

            //title gold
            GUI.DrawTexture(new Rect(Screen.width / 2 - Screen.width / 8, Screen.height / 2 - Screen.height / 4.8f, Screen.width / 10, Screen.height / 7), goldImage);

            //enemy kill
            GUI.Label(new Rect(Screen.width / 2, Screen.height / 2 - Screen.height / 18, Screen.width / 5, Screen.height / 10), "X" + ("   " + enemyTotal));


            // A fresh style rather than the skin's, so the score text does not pick up the button
            // and label changes above.
            GUIStyle topDashboardStyle = new GUIStyle();
            topDashboardStyle.fontSize = (Mathf.Min(Screen.height, Screen.width) / 10);
            topDashboardStyle.fontStyle = FontStyle.Bold;
            topDashboardStyle.font = (Font)Resources.Load("Fonts/BradBunR");
            topDashboardStyle.alignment = TextAnchor.MiddleCenter;

            string topScore = string.Empty;

            // The score is wrapped in a colour tag matching the chosen colour; chosenColor is
            // already set earlier in this call, so the string is filled on the first frame too.
            if (chosenColor != 0) 
            {
                switch (chosenColor)
                {
                    case 1:
                        topScore = "<color=red>" + "SCORE" + "  :  " + enemyTotal + "</color>";
                        break;
                    case 2:
                        topScore = "<color=green>" + "SCORE" + "  :  " + enemyTotal + "</color>";
                        break;
                    case 3:
                        topScore = "<color=blue>" + "SCORE" + "  :  " + enemyTotal + "</color>";
                        break;
                }
            }


            GUI.Label(new Rect(Screen.width / 2 - Screen.width / 4, Screen.height / 2 + Screen.height / 18, Screen.width / 2, Screen.height / 10), topScore, topDashboardStyle);
        }
    }
    /// <summary>
    /// Switches to the second looping track once enemyTotal reaches 38; the flag makes this happen
    /// a single time per scene, since Start does not reset it.
    /// </summary>
    void FixedUpdate() {
        if (!isChangeMusic && enemyTotal >= 38) 
        {
            
            audio.clip = backgroundMusic2;
            audio.loop = true;
            audio.Play();
            isChangeMusic = true;
        }
    }

    /// <summary>
    /// Loads the named scene, then yields once.
    /// </summary>
    IEnumerator ReloadLevel(string levelName)
    {
        Application.LoadLevel(levelName);
        yield return null;
    }
}
