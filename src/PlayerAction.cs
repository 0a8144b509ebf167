/*
 * Drives a 2D fighting-game player: each frame Update reads touch buttons and keys, picks one
 * reaction, move, attack or special move, plays the matching Animator state and moves the body
 * through CharacterController2D with gravity and damped horizontal speed. Static flags carry input
 * and attack progress between Update, the touch handling and the animation coroutines, which clear
 * them when a clip's wait is over. While an enemy overlaps, OnTriggerStay2D rate-limits contact
 * and InstanceHitCombo applies damage, hit reactions, effects, sounds and mana gain based on the
 * attack being played. Health and mana go through property setters that slide UI bar images; full
 * mana starts flashing coroutines and unlocks the power, thunder and fire-kick moves that spend
 * it. Start must run first, since it caches the components and bar extents the setters use.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Expects an Animator, a CharacterController2D and a SpriteRenderer on the same object, and plays
/// every sound through the object's audio source.
/// </summary>
public class PlayerAction : MonoBehaviour
{
    [HideInInspector]
    private float normalizedHorizontalSpeed = 0;
    /// <summary>
    /// Kept negative: it is added to _velocity.y each frame and negated inside Mathf.Sqrt(k *
    /// -gravity) for jump speeds, so k = 1.5 gives sqrt(37.5), about 6.12.
    /// </summary>
    public float gravity = -25f;
	public float runSpeed = 8f;
	public float groundDamping = 20f; // how fast do we change direction? higher means faster
	/// <summary>
	/// Used in place of groundDamping while the controller reports it is not grounded, so turning
	/// in the air is slower.
	/// </summary>
	public float inAirDamping = 5f;
	public float jumpHeight = 3f;
	
	private CharacterController2D _controller;
	private Animator _animator;
	private RaycastHit2D _lastControllerColliderHit;
	/// <summary>
	/// Copied from the controller at the top of Update, changed by the chosen branch, then passed
	/// to move scaled by Time.deltaTime.
	/// </summary>
	private Vector3 _velocity;

    //animation check
    public static bool isRight = false;
    /// <summary>
    /// Static, so one value is shared by every PlayerAction and by any code that sets it; Update
    /// reads these as button requests.
    /// </summary>
    public static bool isKick = false;
    public static bool isPunch = false;
    public static bool isJumb = false;
    /// <summary>
    /// This class only ever sets isHoldPunch and isHoldKick to true, when a punch or kick starts;
    /// while true, Update will not start another one.
    /// </summary>
    public static bool isHoldPunch = false;
    public static bool isHoldKick = false;
    public static bool isHoldLeft = false;
    public static bool isHoldRight = false;
    /// <summary>
    /// Number of the next combo step, appended to the animation name (hit1, kick3, sword2); it runs
    /// from 1 to hitTotal and returns to 1 on wrap or after 50 idle frames.
    /// </summary>
    private int hitCount = 1;
    /// <summary>
    /// Moved to two units left of colliderCamera when the player enters a camera-bound trigger.
    /// </summary>
    public GameObject minBound;
    public GameObject colliderCamera;

    //player damage 
    public float Damage = 10;
    /// <summary>
    /// Attacks per second for punches and kicks: each start sets the next allowed time to Time.time
    /// + 1 / hitRate, so 2 allows one every 0.5 s; zero makes the next time infinite.
    /// </summary>
    public float hitRate;
    private float timetoSpawEffect = 0;
    private float timeToHit;
    /// <summary>
    /// Second, independent gate for punches and kicks: 10 means at least 0.1 s between starts, so
    /// the slower of this and hitRate decides.
    /// </summary>
    public float effectSpawRate = 10;

    private float timetoSpawEffectKick = 0;
    private float timeToKick;

    /// <summary>
    /// Rate at which contact with an enemy can land hits in OnTriggerStay2D, with
    /// effectSpawRateLight as its inner gate.
    /// </summary>
    public float hitRateLight;
    private float timetoSpawEffectLight = 0;
    private float timeToHitLight;
    public float effectSpawRateLight = 10;
    public float effectSpawRateHit = 10;

    //player bleedding
    public GameObject bloodHight;
    public GameObject bloodLow;
    public GameObject bloodDie;
    public GameObject bloodSword;

    //hitlight 
    public GameObject hitLight1;
    public GameObject hitLight2;
    public GameObject hitLight3;
    public GameObject power;
    public GameObject glow;
    public GameObject fire;

    //player state
    [SerializeField]
    public bool isFloor = false;
    [SerializeField]
    public bool isHead = false;
    [SerializeField]
    public bool isStomach = false;

    //pick up image
    private int currentHealth = 0;
    public int maxHealth = 1000;
    /// <summary>
    /// The health bar is full at its starting x and empty one bar width to its left; for a bar at x
    /// 100 with width 200, minXValue is -100.
    /// </summary>
    private float cacheY;
    private float minXValue;
    private float maxXvalue;
    /// <summary>
    /// The setter stores any value without clamping and always starts a bar slide; a negative value
    /// maps left of minXValue.
    /// </summary>
    public int CurrenBlood
    {
        get { return currentHealth; }
        set
        {
            currentHealth = value;
            ShowHPBar();
        }
    }
    private RectTransform healthTransform;
    //pick up image

    //pick up mana image
    private int currentMana = 0;
    public int maxMana = 100;
    /// <summary>
    /// Unlike health, the mana bar is empty at its starting x and full one bar width to the right.
    /// </summary>
    private float cacheYMana;
    private float minXValueMana;
    private float maxXvalueMana;
    /// <summary>
    /// Kept so the mana setter can stop the two flashing coroutines it started once mana hit full.
    /// </summary>
    private IEnumerator manaPowerIEnumerator;
    private IEnumerator punchPowerIEnumerator;
    /// <summary>
    /// Hits add 1 or 2 through this setter: at 99, adding 2 writes 101, which is clamped to maxMana
    /// and starts the flashing.
    /// </summary>
    public int CurrenManaPower
    {
        get { return currentMana; }
        set
        {
            // Values below maxMana are stored as-is; the bar and the coroutine reset only happen when
            // the value reaches exactly 0 after a full charge has started both flashing
            // coroutines.
            if (value < maxMana)
            {
                currentMana = value;
                if (manaPowerIEnumerator != null && punchPowerIEnumerator != null && value == 0)
                {
                    StopCoroutine(manaPowerIEnumerator);
                    StopCoroutine(punchPowerIEnumerator);
                    // Stopping the coroutines can freeze the images on orange or green or the
                    // enlarged scale, so colour and scale are put back here.
                    manaPower.GetComponent<Image>().color = Color.white;
                    punchPower.GetComponent<Image>().color = Color.white;
                    punchPower.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 1);
                    isShowMaxMana = false;
                    // The spend is drawn by CoolDownShowMana, because CoolShowMana, started below
                    // by ShowManaBar, only moves the bar rightward.
                    float xpos = MapValue(currentMana, 0, maxMana, minXValueMana, maxXvalueMana);
                    StartCoroutine(CoolDownShowMana(manaPower.transform.localPosition.x, xpos));
                }
            }
            else
            {
                // Any value of maxMana or more is clamped to maxMana, and the flashing starts only once
                // per full charge, guarded by isShowMaxMana.
                currentMana = maxMana;
                if (!isShowMaxMana)
                {
                    isShowMaxMana = true;
                    manaPowerIEnumerator = CoolAction(manaPower);
                    punchPowerIEnumerator = CoolAction(punchPower);
                    StartCoroutine(manaPowerIEnumerator);
                    StartCoroutine(punchPowerIEnumerator);
                }
            }
            // Every write starts a new slide from the bar's current position, including writes
            // that leave mana unchanged.
            ShowManaBar();
        }
    }

    /// <summary>
    /// UI images for the health bar and the two mana indicators; dustLeft and dustRight are prefabs
    /// for power and thunder.
    /// </summary>
    public GameObject hpBlood;
    public GameObject manaPower;
    public GameObject punchPower;
    public GameObject dustLeft;
    public GameObject dustRight;
    private RectTransform manaTransform;
    //pick up mana image

    //player weapon area 

    public static bool showLine = false;
    /// <summary>
    /// Requests for the three special moves; Update acts on them only when mana is exactly maxMana.
    /// </summary>
    public static bool isPower = false;
    public static bool isThunder = false;
    public static bool isFireKick = false;
    public GameObject thunderGreen;
    public GameObject thunderRed;
    public GameObject thunderYellow;

    /// <summary>
    /// Background sprites tinted red, black or yellow during a special move and set back to white
    /// on any frame outside those states.
    /// </summary>
    public SpriteRenderer bg1;
    public SpriteRenderer bg2;
    public SpriteRenderer bg3;

    /// <summary>
    /// Length of the current combo: 6 for fists and kicks, 3 for sword and hammer;
    /// PlayAnimationAsync uses it for wrapping and for its wait time.
    /// </summary>
    public int hitTotal = 6;
    /// <summary>
    /// Guards the mana setter so flashing is started once per full charge, not on every write at
    /// maxMana.
    /// </summary>
    private bool isShowMaxMana = false;

    //audio
    public AudioClip hit1;
    public AudioClip hit2;
    public AudioClip hit3;
    public AudioClip hit4;
    public AudioClip hit5;
    public AudioClip hit6;
    public AudioClip hitFinish;
    public AudioClip kick1;
    public AudioClip playerDie;
    public AudioClip plash;
    public AudioClip swordHeart;
    public AudioClip hammerSound;
    public AudioClip powerSound;
    public AudioClip thunderSound1;
    public AudioClip thunderSound2;
    //audio
    //
    public ButtonAction ButtonAction;
    /// <summary>
    /// Counts physics steps spent in an exploding bullet; only the first three cost health, and it
    /// returns to 0 when the player goes Idle.
    /// </summary>
    private int countBomb = 0;
    //player weapon area

    public int damageHead = 5;
    public int damageStomach = 3;
    public int damageFinish = 35;
    public int damageSword1 = 30;
    public int damageHeadPlayer = 25;
    public int damageStomachPlayer = 35;

    public Text goldCount;
    public Text energyPercent;

    /// <summary>
    /// Can run several times per frame; it refreshes the gold text and the selected weapon's energy
    /// text, and stops once the player has died.
    /// </summary>
    private void OnGUI()
    {
        if (isDestroy) {
            return;
        }
        else
        {
            goldCount.text = ButtonAction.goldTotal+" $";
            // Slot 0 means bare hands, so the energy text is cleared; weapon ids below 7 and id 13
            // show energy as a percent, any other id as a plain number.
            if (ButtonAction.weaponIndex != 0)
            {
                if (ButtonAction.listWeapon[ButtonAction.weaponIndex] < 7 || ButtonAction.listWeapon[ButtonAction.weaponIndex]==13)
                {
                    energyPercent.text = ButtonAction.listWeaponEnergy[ButtonAction.weaponIndex] + " %";
                }
                else
                {
                    energyPercent.text = ButtonAction.listWeaponEnergy[ButtonAction.weaponIndex] + "";
                }
            }
            else
            {
                energyPercent.text ="";
            }
        }
        
    }

    void Start()
    {
        // The lookup by object name runs before anything else reads ButtonAction.
        ButtonAction = GameObject.Find("ButtonAction").GetComponent<ButtonAction> ();
		_animator = GetComponent<Animator> ();
		_controller = GetComponent<CharacterController2D> ();
		// The controller raises these events, and this class reacts to the trigger ones;
		// onControllerCollider does nothing beyond its early return.
		_controller.onControllerCollidedEvent += onControllerCollider;
		_controller.onTriggerEnterEvent += onTriggerEnterEvent;
		_controller.onTriggerExitEvent += onTriggerExitEvent;
        // Health is set directly, not through CurrenBlood, so no bar slide starts at spawn.
        currentHealth = maxHealth;
        healthTransform = hpBlood.GetComponent<RectTransform>();
        cacheY = healthTransform.localPosition.y;
        maxXvalue = healthTransform.localPosition.x;
        // Example: a bar at x 100 with width 200 gives minXValue -100, so 500 of 1000 health maps
        // to x 0.
        minXValue = (healthTransform.localPosition.x - healthTransform.rect.width);

        currentMana = 0;
        manaTransform = manaPower.GetComponent<RectTransform>();
        cacheYMana = manaTransform.localPosition.y;
        minXValueMana = manaTransform.localPosition.x;
        // Example: a bar at x -50 with width 150 makes full mana x 100; the bar extents must be
        // cached before the mana setter below maps values.
        maxXvalueMana = (manaTransform.localPosition.x + manaTransform.rect.width);
        energyPercent.text = string.Empty;
        // Mana starts full: setting maxMana here starts the full-mana flashing at spawn.
        CurrenManaPower = maxMana;
    }

    void onTriggerEnterEvent(Collider2D col)
    {
		// Matches by substring of the collider's name, so any object whose name contains
		// MinBoundCamera bounds the camera.
		if (col.name.IndexOf("MinBoundCamera") >= 0) {
			SmoothFollow.isBounded = true;
			// Keeps colliderCamera's y and z and only shifts x by two units left.
			minBound.transform.position = new Vector3(colliderCamera.transform.position.x-2, colliderCamera.transform.position.y, colliderCamera.transform.position.z);
		}
    }

    //player hit compass line
    #region hitContext

    private void InstanceHitCombo(AnimatorStateInfo stateInfo, GameObject col)
    {
        // Applies one landed hit to the enemy object col, based on the player's state stateInfo;
        // it does nothing if the enemy is dead or down, or the player is reacting, down or getting
        // up.
        var colAnimator = col.GetComponent<Animator>();
        var statesInfo = colAnimator.GetCurrentAnimatorStateInfo(0);
        if (!statesInfo.IsName("PlayerDie") && !statesInfo.IsName("Floor") && !stateInfo.IsName("Head")
        && !stateInfo.IsName("Stomach") && !stateInfo.IsName("Floor") 
        && !stateInfo.IsName("PlayerDie") && !stateInfo.IsName("GetUp"))
        {
            // Low attacks: hit1, hit6, kick2, kick5 and kick6.
            if (stateInfo.IsName("hit1") || stateInfo.IsName("hit6") || stateInfo.IsName("kick2") 
                || stateInfo.IsName("kick5")  || stateInfo.IsName("kick6"))
            {

                // The sixth step of a fist or kick combo is a finisher: it knocks the enemy down,
                // deals damageFinish and sprays five blood drops.
                if (stateInfo.IsName("hit6") || stateInfo.IsName("kick6"))
                {
                    InstanceHitLight3(col.transform, 1, 0.3f);
                    InstanceBloody(col.transform.position);
                    col.gameObject.GetComponentInChildren<EnemyControl>().isFloor = true;
                    col.gameObject.GetComponentInChildren<EnemyControl>().CurrentEnemyBlood -= damageFinish;
                    CurrenManaPower++;
                }
                else
                {
                    // Other low hits make the enemy play a stomach reaction; both low cases give 1
                    // mana.
                    InstanceHitLight1(col.transform, 0, 0);
                    col.gameObject.GetComponentInChildren<EnemyControl>().isStomach = true;
                    col.gameObject.GetComponentInChildren<EnemyControl>().CurrentEnemyBlood -= damageStomach;
                    CurrenManaPower++;
                }

                InstanceBloodLow(col.transform, 1, 0.3f);

                if (stateInfo.IsName("hit6") || stateInfo.IsName("kick6"))
                {
                    // Finishers layer two clips at once.
                    audio.PlayOneShot(hitFinish);
                    audio.PlayOneShot(hit6);
                }
                if (stateInfo.IsName("hit1"))
                {
                    audio.PlayOneShot(hit1);
                }
                if (stateInfo.IsName("kick2"))
                {
                    audio.PlayOneShot(hit2);
                }
                if (stateInfo.IsName("kick5"))
                {
                    audio.PlayOneShot(hit3);
                }
                if (stateInfo.IsName("kick6"))
                {
                    audio.PlayOneShot(hit4);
                }
            }
            else if (stateInfo.IsName("kick1") || stateInfo.IsName("kick3") || stateInfo.IsName("kick4") 
                || stateInfo.IsName("rolekick") || stateInfo.IsName("kickfly") || stateInfo.IsName("hitfly"))
            {
                // High and aerial attacks; every one of them deals damageHead and gives 2 mana.
                InstanceHitLight2(col.transform, 0, 0.8f);
                InstanceBloodHight(col.transform, 1, 0.8f);

                // Roll kick and the flying moves knock the enemy down instead of a head reaction.
                if (stateInfo.IsName("rolekick") || stateInfo.IsName("kickfly") || stateInfo.IsName("hitfly"))
                {
                    col.gameObject.GetComponentInChildren<EnemyControl>().isFloor = true;
                    audio.PlayOneShot(hit6);
                    audio.PlayOneShot(hitFinish);
                }
                else
                {
                    col.gameObject.GetComponentInChildren<EnemyControl>().isHead = true;
                }
                col.gameObject.GetComponentInChildren<EnemyControl>().CurrentEnemyBlood -= damageHead;
                CurrenManaPower+=2;
                if (stateInfo.IsName("kick1"))
                {
                    audio.PlayOneShot(hit1);
                }
                if (stateInfo.IsName("kick3"))
                {
                    audio.PlayOneShot(kick1);
                }
                if (stateInfo.IsName("kick4"))
                {
                    audio.PlayOneShot(kick1);
                }


            }
            else if (ButtonAction.weaponIndex == 0)
            {
                // Any other attack state while bare-handed, such as hit2 to hit5, counts as a head
                // hit; only those four pick a sound.
                if (stateInfo.IsName("hit2"))
                {
                    audio.PlayOneShot(hit2);
                }
                else if (stateInfo.IsName("hit3"))
                {
                    audio.PlayOneShot(hit3);
                }
                else if (stateInfo.IsName("hit4"))
                {
                    audio.PlayOneShot(hit4);
                }
                else if (stateInfo.IsName("hit5"))
                {
                    audio.PlayOneShot(hit5);
                }
                col.gameObject.GetComponentInChildren<EnemyControl>().isHead = true;
                InstanceHitLight2(col.transform, 0, 0.8f);
                InstanceBloodHight(col.transform, 1, 0.8f);
                col.gameObject.GetComponentInChildren<EnemyControl>().CurrentEnemyBlood -= damageHead;
                CurrenManaPower+=2;
            }
            else if (ButtonAction.listWeapon[ButtonAction.weaponIndex] <= 6)
            {
                // Melee weapons (ids 1 to 6) land like a fist hit, with the sword blood and damage;
                // each hit that lands wears one unit of the weapon's energy.
                col.gameObject.GetComponentInChildren<EnemyControl>().isHead = true;
                InstanceBloodSword(col.transform, 1, 0.8f);
                col.gameObject.GetComponentInChildren<EnemyControl>().CurrentEnemyBlood -= damageSword1;
                ButtonAction.listWeaponEnergy[ButtonAction.weaponIndex]--;
                CurrenManaPower+=2;
            }

            // Every landed hit that passes the state check clears the enemy's isBack flag.
            col.gameObject.GetComponentInChildren<EnemyControl>().isBack = false;
        }
    }

    #endregion // hitContext

    #region Animation 2D
    //pick up mana image action
    private IEnumerator CoolAction(GameObject obj) {

        // Runs until the mana setter stops it, in rounds of 20 steps of 0.1 s: even steps turn the
        // image orange, odd steps turn it green when the step divides by 3 (3, 9, 15) and white
        // otherwise.
        while (true)
        {
            int end = 20;
            for (int i = 0; i < end; i++)
            {
                if (i % 2 == 0)
                {
                    obj.GetComponent<Image>().color = new Color32(253, 167, 2, 255);
                    // The punch indicator also pulses between scale 0.8 and 0.9; the mana bar
                    // keeps its scale.
                    if (obj == punchPower)
                    {
                        punchPower.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.8f, 1);
                    }
                }
                else
                {
                    if (obj == punchPower)
                    {
                        punchPower.GetComponent<RectTransform>().localScale = new Vector3(0.9f, 0.9f, 1);
                    }
                    if (i % 3 == 0)
                    {
                        obj.GetComponent<Image>().color = Color.green;
                    }
                    else
                    {
                        obj.GetComponent<Image>().color = Color.white;
                    }
                }

                yield return new WaitForSeconds(0.1f);
            }
        }
    }

    /// <summary>
    /// Flashes the player's sprite for 20 steps of 0.1 s, about 2 s: green for thunder or orange
    /// otherwise on even steps, white on odd ones, so it ends white on step 19.
    /// </summary>
    private IEnumerator CoolPowerAction(bool isThunder)
    {
      
        int end = 20;
        for (int i = 0; i < end; i++)
        {
            if (i % 2 == 0)
            {
                if (isThunder)
                {
                    this.GetComponent<SpriteRenderer>().color = Color.green;
                }
                else
                {
                    this.GetComponent<SpriteRenderer>().color = new Color32(253, 167, 2, 255);
                }

            }
            else
            {
                this.GetComponent<SpriteRenderer>().color = Color.white;
            }

            yield return new WaitForSeconds(0.1f);
        }
    }
    #endregion

    /// <summary>
    /// Five finisher drops, each at a random x from 0.8 left to 2.8 right of the enemy, scaled by a
    /// random factor from 0.1 to 1.2 and destroyed after 3 s.
    /// </summary>
    private void InstanceBloody(Vector3 pos)
    {
        for (int i = 0; i < 5; i++)
        {
            float rdmPositionX = UnityEngine.Random.Range(pos.x - 0.8f, pos.x + 2.8f);
            float rdmPositionY = UnityEngine.Random.Range(pos.y + 0.5f, pos.y + 0.2f);
            float rdmScale = UnityEngine.Random.Range(0.1f, 1.2f);
            GameObject instanceObject = (GameObject)Instantiate(bloodDie, new Vector3(rdmPositionX, rdmPositionY, pos.z), transform.localRotation);
            
            instanceObject.transform.localScale = new Vector3(instanceObject.transform.localScale.x * rdmScale, instanceObject.transform.localScale.y * rdmScale, instanceObject.transform.localScale.z);
            Destroy(instanceObject, 3);
        }

    }

    /// <summary>
    /// Leaving any collider whose name contains MinBoundCamera releases the camera bound; minBound
    /// keeps its last position.
    /// </summary>
    void onTriggerExitEvent(Collider2D col)
    {
		if (col.name.IndexOf("MinBoundCamera") >= 0) {
			SmoothFollow.isBounded = false;
		}
    }

    /// <summary>
    /// Called every physics step while a collider overlaps; the collider's name routes it to the
    /// enemy or bullet case.
    /// </summary>
    void OnTriggerStay2D(Collider2D col)
    {
		if (col.name.IndexOf("Enemy") >= 0) {
			Animator colAnimator = col.gameObject.GetComponent<Animator>();
			AnimatorStateInfo stateInfo = colAnimator.GetCurrentAnimatorStateInfo(0);
		
			// The enemy must be in a state that can take a hit: idle, running, reacting or getting
			// up.
			if (stateInfo.IsName("Idle") || stateInfo.IsName("Run")
			|| stateInfo.IsName("Stomach") || stateInfo.IsName("Head")
			|| stateInfo.IsName("GetUp")) {
				AnimatorStateInfo curStateInfo = _animator.GetCurrentAnimatorStateInfo (0);

				// The player must be attacking, which here means any state other than idle, run,
				// down, dying or getting up.
				if (!curStateInfo.IsName ("Idle") && !curStateInfo.IsName ("Run") && !curStateInfo.IsName ("Floor") 
					&& !curStateInfo.IsName("PlayerDie") && !curStateInfo.IsName("GetUp")) {
                    // Two gates: with hitRateLight 4 and effectSpawRateLight 10, hits land at most
                    // every 0.25 s; timeToHitLight moves on even when the inner gate turns the hit
                    // away.
                    if (Time.time >= timeToHitLight)
                    {
						timeToHitLight = Time.time + 1 / hitRateLight;
                        if (Time.time >= timetoSpawEffectLight)
                        {
                            timetoSpawEffectLight = Time.time + 1 / effectSpawRateLight;
                            InstanceHitCombo(curStateInfo, col.gameObject);
                        }                        
                    }

                }
			}
		} else  if (col.name.IndexOf("Bullet") >= 0)
        {
            // While weapon slot 13 or 14 is selected, bullets have no effect on the player.
            if (ButtonAction.weaponIndex != 13 && ButtonAction.weaponIndex != 14)
            {
                var colAnimator = col.gameObject.GetComponent<Animator>();
                var stateInfo = colAnimator.GetCurrentAnimatorStateInfo(0);
                // Only a bullet playing its explore state does damage; it knocks the player down
                // on every step it overlaps.
                if (stateInfo.IsName("explore"))
                {
                    isFloor = true;
                    // At 10 health per step for the first three steps, one explosion costs at most
                    // 30 health until countBomb is reset at Idle.
                    countBomb = countBomb + 1;
                    if (countBomb <= 3)
                    {
                        CurrenBlood -= 10;
                    }
                }
            }
        }

    }

    /// <summary>
    /// Returns early on flat ground and does nothing for any other hit.
    /// </summary>
    void onControllerCollider( RaycastHit2D hit )
	{
		// bail out on plain old ground hits cause they arent very interesting
		if( hit.normal.y == 1f )
			return;
	}

    /// <summary>
    /// Set by PlayerDie; because it is static, Update and OnGUI stop for every PlayerAction once
    /// any one dies.
    /// </summary>
    public static bool isDestroy = false;
    public static bool isLeft = false;
    /// <summary>
    /// Frames spent in a special state; it keeps one-shot effects to one per cast and is reset
    /// whenever the player is Idle or Run.
    /// </summary>
    private int countPower = 0;
    /// <summary>
    /// Counts frames in which finger 0 is over a UI element; a second finger triggers a button only
    /// after 40 of them.
    /// </summary>
    private int countId = 0;

    #region Update
    void Update()
    {
        // Read before the death check, so the velocity copy stays current even after the player
        // has died.
        _velocity = _controller.velocity;
        if (isDestroy)
        {
            return;
        }
        
        foreach (UnityEngine.Touch t in Input.touches)
        {
            int id = t.fingerId;
            // Only touches over a UI element count for the two-finger button checks; a drag below
            // is checked for every touch.
            if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject(id))
            {
                // With finger 0 held on UI for at least 40 counted frames, finger 1 on a button
                // fires it: Kick starts a fly kick, Punch a fly hit only when bare-handed, Right
                // or Left sets the direction.
                if (id == 1)
                {
                    // With nothing selected (currentSelectedGameObject null) there is no name to read.
                    if (countId >= 40 && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null)
                    {
                        if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == "Kick")
                        {
                            isFlyKick = true;
                        }
                        else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == "Punch")
                        {
                            if (ButtonAction.weaponIndex == 0)
                            {
                                isFlyHit = true;
                            }
                        }
                        else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == "Right")
                        {
                            isRight = true;
                            isLeft = false;
                        }
                        else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == "Left")
                        {
                            isRight = false;
                            isLeft = true;
                        }
                        // The count restarts after a second-finger button, so the next one needs
                        // another 40 frames of finger 0.
                        countId = 0;
                    }
                    
                }
                else if (id == 0)
                {
                    countId++;
                }
            }

            // A moving finger steers with whichever direction button is selected.
            if (t.phase == TouchPhase.Moved && UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject != null)
            {
                if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == "Right")
                {
                    isRight = true;
                    isLeft = false;
                }
                else if (UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject.name == "Left")
                {
                    isRight = false;
                    isLeft = true;
                }
            }
            // A finished touch returns from Update entirely, so that frame applies no action,
            // gravity or movement.
            if (t.phase == TouchPhase.Ended)
            {
                return;
            }
        }
        AnimatorStateInfo stateInfoBox = _animator.GetCurrentAnimatorStateInfo(0);
        // During power, thunder and FireKick no new action is chosen, but the velocity step at the
        // end still runs.
        if (!stateInfoBox.IsName("power") && !stateInfoBox.IsName("thunder") && !stateInfoBox.IsName("FireKick"))
        {
            bg1.color = Color.white;
            bg2.color = Color.white;
            bg3.color = Color.white;
            // One branch per frame, in priority order: hit reactions, right, left, punch, kick,
            // jump, power, thunder, fire kick, then idle.
            if (isStomach)
            {
                // Knockback runs opposite to facing: facing left (isBack true) is pushed right at
                // 0.2 times run speed.
                if (!isBack)
                {
                    normalizedHorizontalSpeed = -0.2f;
                }
                else
                {
                    normalizedHorizontalSpeed = 0.2f;
                }

                // PlayHit plays one reaction at a time and clears the flag when it ends.
                StartCoroutine(PlayHit("Stomach", 1));
            }
            else if (isHead)
            {
                if (!isBack)
                {
                    normalizedHorizontalSpeed = -0.2f;
                }
                else
                {
                    normalizedHorizontalSpeed = 0.2f;
                }
                StartCoroutine(PlayHit("Head", 2));
            }
            else if (isFloor)
            {
                if (!isBack)
                {
                    normalizedHorizontalSpeed = -0.5f;
                }
                else
                {
                    normalizedHorizontalSpeed = 0.5f;
                }
                // Knockdown adds a small hop: with gravity -25, sqrt(2.5) is about 1.58 up.
                _velocity.y = Mathf.Sqrt(0.1f * -gravity);
                // Started every frame while isFloor is set; PlayHit's isHitPlaying guard drops the
                // copies.
                StartCoroutine(PlayHit("Floor", 3));
            }
            else if (isRight || Input.GetKey(KeyCode.D))
            {
                normalizedHorizontalSpeed = 1;
                isBack = false;
                // Facing is the sign of scale x, flipped by negating it; LineScript.distance takes
                // the same sign, and InstancePower reads it to aim the beam.
                if (transform.localScale.x < 0f)
                {
                    transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    LineScript.distance = 15;
                }
                // Run only plays on the ground, so moving in the air keeps the current clip.
                if (_controller.isGrounded)
                {
                    _animator.Play(Animator.StringToHash("Run"));
                }
                // Moving marks punch, kick and roll kick as finished, which lets the idle branch
                // play Idle again.
                isHitEnd = true;
                isKickEnd = true;
                isRollKick = true;
            }
            else if (isLeft || Input.GetKey(KeyCode.A))
            {
                normalizedHorizontalSpeed = -1;
                isBack = true;
                if (transform.localScale.x > 0f)
                {
                    transform.localScale = new Vector3(-transform.localScale.x, transform.localScale.y, transform.localScale.z);
                    LineScript.distance = -15;
                }

                if (_controller.isGrounded)
                {
                    _animator.Play(Animator.StringToHash("Run"));
                }
                isHitEnd = true;
                isKickEnd = true;
                isRollKick = true;
            }
            else if ((isPunch || Input.GetKey(KeyCode.J)) && Time.time >= timeToHit && !isHoldPunch)
            {
                // Each punch press starts the hitRate wait, even when the inner gate or empty
                // weapon energy stops the punch.
                timeToHit = Time.time + 1 / hitRate;
                if (Time.time >= timetoSpawEffect)
                {
                    if (ButtonAction.weaponIndex == 0)
                    {
                        hit();
                        timetoSpawEffect = Time.time + 1 / effectSpawRate;
                        isHoldPunch = true;
                        if (transform.localScale.x > 0f)
                        {
                            normalizedHorizontalSpeed = 1;
                        }
                        else
                        {
                            normalizedHorizontalSpeed = -1;
                        }
                        // hit() has already moved hitCount on, so 3 here means hit2 just started;
                        // that step adds an upward speed of sqrt(37.5), about 6.12.
                        if (hitCount == 3)
                        {
                            _velocity.y = Mathf.Sqrt(1.5f * -gravity);
                        }
                    }
                    else if (ButtonAction.listWeaponEnergy[ButtonAction.weaponIndex] > 0)
                    {
                        // Weapon ids below 5 swing a sword; a three-step combo where, after
                        // sword(), hitCount is 2, 3 or 1 (wrapped).
                        if (ButtonAction.listWeapon[ButtonAction.weaponIndex] < 5)
                        {
                            sword();
                            audio.PlayOneShot(plash);
                            audio.PlayOneShot(swordHeart);

                            // 1 / effectSpawRate * 1.5 is 1.5 / effectSpawRate, so 10 gives 0.15 s
                            // between swings.
                            timetoSpawEffect = Time.time + 1 / effectSpawRate*1.5f;
                            isHoldPunch = true;

                            if (transform.localScale.x > 0f)
                            {
                                normalizedHorizontalSpeed = 1;
                            }
                            else
                            {
                                normalizedHorizontalSpeed = -1;
                            }
                            // After sword2 (count 3) a small hop; after sword3 (wrapped to 1) a
                            // leap at 5 times run speed with sqrt(62.5), about 7.9, up; sword1
                            // (count 2) stays grounded.
                            if (hitCount == 3)
                            {
                                _velocity.y = Mathf.Sqrt(1.5f * -gravity);
                            }
                            else if (hitCount != 2)
                            {
                                _velocity.y = Mathf.Sqrt(2.5f * -gravity);
                                if (transform.localScale.x > 0f)
                                {
                                    normalizedHorizontalSpeed = 5;
                                }
                                else
                                {
                                    normalizedHorizontalSpeed = -5;
                                }
                            }
                        }
                        else if (ButtonAction.listWeapon[ButtonAction.weaponIndex] < 7)
                        {
                            // Weapon ids 5 and 6 swing a hammer with the same combo rules, but the
                            // wrap step leaps only sqrt(37.5) high.
                            hammer();
                            audio.PlayOneShot(hammerSound);
                            timetoSpawEffect = Time.time + 1 / effectSpawRate * 1.5f;
                            isHoldPunch = true;

                            if (transform.localScale.x > 0f)
                            {
                                normalizedHorizontalSpeed = 1;
                            }
                            else
                            {
                                normalizedHorizontalSpeed = -1;
                            }
                            if (hitCount == 3)
                            {
                                _velocity.y = Mathf.Sqrt(1.5f * -gravity);
                            }
                            else if (hitCount != 2)
                            {
                                _velocity.y = Mathf.Sqrt(1.5f * -gravity);
                                if (transform.localScale.x > 0f)
                                {
                                    normalizedHorizontalSpeed = 5;
                                }
                                else
                                {
                                    normalizedHorizontalSpeed = -5;
                                }
                            }
                        }
                        else if (ButtonAction.listWeaponEnergy[ButtonAction.weaponIndex] > 0)
                        {
                            // Ids of 7 or more: id 12 plays bomb and every other id plays
                            // smallgun, with id 13 pushing the player back at 0.3; these set
                            // neither timetoSpawEffect nor isHoldPunch.
                            if (ButtonAction.listWeapon[ButtonAction.weaponIndex] != 12)
                            {
                                if (ButtonAction.listWeapon[ButtonAction.weaponIndex] == 13)
                                {
                                    if (transform.localScale.x > 0f)
                                    {
                                        normalizedHorizontalSpeed = -0.3f;
                                    }
                                    else
                                    {
                                        normalizedHorizontalSpeed = 0.3f;
                                    }
                                }

                                StartCoroutine(PlayAnimationAsync("smallgun"));
                            }
                            else {
                                StartCoroutine(PlayAnimationAsync("bomb"));
                            }
                           
                        }
                    }
                }
            }
            else if ((isKick || Input.GetKey(KeyCode.K)) && Time.time >= timeToKick && !isHoldKick)
            {
                // Kicks share hitRate with punches, but have their own timers and share hitCount
                // with them, so kicking after hit2 plays kick3.
                timeToKick = Time.time + 1 / hitRate;
                if (Time.time >= timetoSpawEffectKick)
                {
                    kick();
                    timetoSpawEffectKick = Time.time + 1 / effectSpawRate;
                    isHoldKick = true;
                    // kick() has already run PlayAnimationAsync, so isJumbKick is true when this
                    // kick wrapped the combo: kick6 takes hitCount from 6 to 7, back to 1, and
                    // leaps at 5 times run speed.
                    if (isJumbKick)
                    {
                        if (transform.localScale.x > 0f)
                        {
                            normalizedHorizontalSpeed = 5;
                        }
                        else
                        {
                            normalizedHorizontalSpeed = -5;
                        }
                        
                        _velocity.y = Mathf.Sqrt(1.5f * -gravity);
                        
                        isJumbKick = false;
                    }
                    else
                    {
                        if (transform.localScale.x > 0f)
                        {
                            normalizedHorizontalSpeed = 1;
                        }
                        else
                        {
                            normalizedHorizontalSpeed = -1;
                        }
                    }
                }
            }
            else if (isJumb)
            {
                // isRollKick is cleared by rollKick and set again only by moving, so one roll kick
                // per move; the L key skips that check.
                if (isRollKick || Input.GetKey(KeyCode.L))
                {
                    rollKick();
                    if (transform.localScale.x > 0f)
                    {
                        normalizedHorizontalSpeed = -2;  
                    }
                    else
                    {
                        normalizedHorizontalSpeed = 2;
                    }
                    // The roll kick moves backward at 2 times run speed and jumps at sqrt(72.5),
                    // about 8.51.
                    _velocity.y = Mathf.Sqrt(2.9f * -gravity);
                   
                }
            }
            else if (isPower || Input.GetKey(KeyCode.I))
            {
                // A power move needs full mana.
                if (CurrenManaPower == maxMana)
                {
                    // The background tint is undone by the first frame outside the special state.
                    bg1.color = Color.red;
                    bg2.color = Color.red;
                    bg3.color = Color.red;
                    _animator.Play(Animator.StringToHash("power"));
                    StartCoroutine(CoolPowerAction(false));
                    // Writing 0 stops the mana flashing and slides the bar back to empty.
                    CurrenManaPower = 0;
                }

            }
            else if (isThunder || Input.GetKey(KeyCode.U))
            {
                if (CurrenManaPower == maxMana)
                {
                    bg1.color = Color.black;
                    bg2.color = Color.black;
                    bg3.color = Color.black;
                    _animator.Play(Animator.StringToHash("thunder"));
                    // This plays thunderSound1 at once; the thunder branch further down adds
                    // thunderSound2 and the bolts on the first frame of the state.
                    StartCoroutine(startThunderSound(thunderSound1));
                    StartCoroutine(CoolPowerAction(true));
                    CurrenManaPower = 0;
                }
            }
            else if (isFireKick || Input.GetKey(KeyCode.F))
            {
                if (CurrenManaPower == maxMana)
                {
                    bg1.color = Color.yellow;
                    bg2.color = Color.yellow;
                    bg3.color = Color.yellow;
                    // The fire kick drifts forward at 1.2 times run speed while the end of Update
                    // holds it at a fixed upward speed.
                    if (transform.localScale.x > 0f)
                    {
                        normalizedHorizontalSpeed = 1.2f;
                    }
						
                    else
                    {
                        normalizedHorizontalSpeed = -1.2f;
                    }

                    _animator.Play(Animator.StringToHash("FireKick"));
                    StartCoroutine(CoolPowerAction(false));
                    CurrenManaPower = 0;
                }

            }
            else
            {
                // With no input, horizontal speed stops; Idle plays only when every attack has
                // finished, no fly move is pending and the player is grounded.
                normalizedHorizontalSpeed = 0;
                if (isHitEnd && isKickEnd && isRollKick && !isFlyKick && !isFlyHit)
                {
                    if (_controller.isGrounded)
                    {
                        _animator.Play(Animator.StringToHash("Idle"));
                        // Reaching Idle ends the explosion count, so the next explosion can hurt
                        // again.
                        countBomb = 0;
                    }
                }
            }
        }

        // Fly moves start from the Run state; the touch handling sets their flags, and their
        // coroutines clear them.
        if (stateInfoBox.IsName("Run"))
        {
            if (isFlyKick)
            {
                if (transform.localScale.x > 0f)
                {
                    normalizedHorizontalSpeed = 5;
                }
                else
                {
                    normalizedHorizontalSpeed = -5;
                }
                // Fly kick: 5 times run speed forward and sqrt(45), about 6.71, up.
                _velocity.y = Mathf.Sqrt(1.8f * -gravity);
                flyKick();
            }
            else if (isFlyHit)
            {
                if (transform.localScale.x > 0f)
                {
                    normalizedHorizontalSpeed = 5;
                }
                else
                {
                    normalizedHorizontalSpeed = -5;
                }
                // Fly hit: the same forward speed with sqrt(30), about 5.48, up.
                _velocity.y = Mathf.Sqrt(1.2f * -gravity);
                flyHit();
            }
            else if (!isLeft && !isRight && !isKickEnd && !isHitEnd
                && !isKick && !isPunch && !isJumb && !isJumbKick)
            {

                // Back to Idle from Run only when every input and the end flags are all false.
                normalizedHorizontalSpeed = 0;
                if (_controller.isGrounded)
                {
                    _animator.Play(Animator.StringToHash("Idle"));
                }
            }
        }


        // timeCombo counts frames, not seconds: at 60 frames per second, 50 idle or running
        // frames, about 0.83 s, reset the combo to its first step.
        if (stateInfoBox.IsName("Idle") || stateInfoBox.IsName("Run"))
        {
            timeCombo++;
            if (timeCombo == 50)
            {
                hitCount = 1;
                timeCombo = 0;
            }
            countPower = 0;
        }
        else
        {
            if (stateInfoBox.IsName("power")) {
                // The power effect spawns in the 0.20 to 0.21 window of the animation, and
                // countPower keeps it and its sound to one per cast.
                if (stateInfoBox.normalizedTime >= 0.2f && stateInfoBox.normalizedTime < 0.21f) {
                    countPower++;
                    if (countPower == 1) {
                        InstancePower(this.transform.localPosition);
                        audio.PlayOneShot(powerSound);
                    }
                    showLine = true;
                } else if (stateInfoBox.normalizedTime > 0.8f) {
                    showLine = false;
                }
            } else if (stateInfoBox.IsName("thunder"))
            {
                countPower++;
                // The thunder sound plays and the bolts spawn once per cast.
                if (countPower==1){
                    audio.PlayOneShot(thunderSound2);
                    InstanceThunder(this.transform.localPosition);
                }
            }
            else if (stateInfoBox.IsName("FireKick"))
            {
                countPower++;
                // Spawns a fire set every fifth frame of the state (frames 5, 10, 15), since
                // countPower keeps rising while it lasts.
                if (countPower % 5 == 0)
                {
                    InstanceFireKick(this.transform.localPosition);                
                }
            }
            // Any frame outside Idle and Run restarts the idle count, so the combo only resets
            // after 50 uninterrupted frames.
            timeCombo = 0;
        }

        // apply horizontal speed smoothing it. dont really do this with Lerp. Use SmoothDamp or something that provides more control
        var smoothedMovementFactor = _controller.isGrounded ? groundDamping : inAirDamping; // how fast do we change direction?
        // Mathf.Lerp clamps its factor to 1: grounded with damping 20 at 0.016 s per frame gives
        // 0.32, so from 0 toward 8 the first frame reaches 2.56.
        _velocity.x = Mathf.Lerp(_velocity.x, normalizedHorizontalSpeed * runSpeed, Time.deltaTime * smoothedMovementFactor);
        // During the fire kick vertical speed is held at 1 instead of falling, so the player rises
        // slowly.
        if(stateInfoBox.IsName("FireKick") || isFireKick)
        {        
            _velocity.y = 1;
        }
        else
        {           
            _velocity.y += gravity * Time.deltaTime;
        }
		
        // The controller applies the displacement; the velocity it reports is read back at the top
        // of the next Update.
        _controller.move(_velocity * Time.deltaTime);
    }
    #endregion

    /// <summary>
    /// Plays the clip, then waits one second; nothing runs after the wait.
    /// </summary>
    private IEnumerator startThunderSound(AudioClip thunderSound)
    {
        audio.PlayOneShot(thunderSound);       
        yield return new WaitForSeconds(1);
    }

    #region player skill animation
    /// <summary>
    /// Static roll and fly flags shared with the touch handling; the fly flags are cleared when
    /// their coroutine's wait ends.
    /// </summary>
    public static bool isRollKick = false;
    public static bool isFlyKick = false;
    public static bool isFlyHit = false;
    /// <summary>
    /// Beam spawned by InstancePower and destroyed after 1.8 s.
    /// </summary>
    private GameObject powerObject;
    private GameObject powerEndObject;
    private GameObject powerMiddleObject;

    
    /// <summary>
    /// Frames spent in Idle or Run since the last attack; 50 resets hitCount.
    /// </summary>
    private int timeCombo = 0;

    /// <summary>
    /// True while facing left: it sets the knockback direction and mirrors the blood and hit
    /// effects.
    /// </summary>
    [SerializeField]
    public bool isBack = false;
    /// <summary>
    /// Spawns a glow on the player for 1 s and six fire objects at z -3: three as spawned, at the
    /// player's y and one above and below, and three turned -90 degrees with moveForward off.
    /// </summary>
    private void InstanceFireKick(Vector3 pos)
    {
        GameObject instanceObjectOhter = (GameObject)Instantiate(glow, pos, Quaternion.identity);
        instanceObjectOhter.transform.parent = this.transform;
        Destroy(instanceObjectOhter, 1.0f);
        GameObject instanceObjectMiddle = (GameObject)Instantiate(fire, new Vector3(pos.x, pos.y , -3), fire.transform.localRotation);
        GameObject instanceObjectMiddle2 = (GameObject)Instantiate(fire, new Vector3(pos.x, pos.y - 1, -3), fire.transform.localRotation);
        GameObject instanceObjectMiddle3 = (GameObject)Instantiate(fire, new Vector3(pos.x, pos.y + 1, -3), fire.transform.localRotation);
        Quaternion r = Quaternion.Euler(new Vector3(0f, 0f, -90f));
        GameObject instanceObjectUp = (GameObject)Instantiate(fire, new Vector3(pos.x, pos.y , -3), r);
        instanceObjectUp.GetComponent<ThunderMove>().moveForward = false;
        GameObject instanceObjectDow = (GameObject)Instantiate(fire, new Vector3(pos.x, pos.y-1, -3),r);
        instanceObjectDow.GetComponent<ThunderMove>().moveForward = false;
        GameObject instanceObjectDowOther = (GameObject)Instantiate(fire, new Vector3(pos.x, pos.y + 1, -3),r);
        instanceObjectDowOther.GetComponent<ThunderMove>().moveForward = false;
        // The drift directions depend on facing; one fire object from each group of three keeps
        // the prefab's own moveVelocity.
        if (transform.localScale.x > 0f)
        {
            instanceObjectMiddle2.GetComponent<ThunderMove>().moveVelocity = new Vector3(-0.5f, 0.5f, 0);
            instanceObjectMiddle3.GetComponent<ThunderMove>().moveVelocity = new Vector3(-0.5f, -0.5f, 0);
            instanceObjectDow.GetComponent<ThunderMove>().moveVelocity = new Vector3(-0.5f, 0.2f, 0);
            instanceObjectDowOther.GetComponent<ThunderMove>().moveVelocity = new Vector3(-0.5f, -0.2f, 0);

        }
        else
        {
            instanceObjectDow.GetComponent<ThunderMove>().moveVelocity = new Vector3(-0.5f, 0.5f, 0);
            instanceObjectDowOther.GetComponent<ThunderMove>().moveVelocity = new Vector3(-0.5f, -0.5f, 0);
            instanceObjectMiddle2.GetComponent<ThunderMove>().moveVelocity = new Vector3(-0.5f, 0.2f, 0);
            instanceObjectMiddle3.GetComponent<ThunderMove>().moveVelocity = new Vector3(-0.5f, -0.2f, 0);

        }

    }

    private void InstanceThunder(Vector3 pos)
    {
        GameObject instanceObjectOhter = (GameObject)Instantiate(glow, pos, Quaternion.identity);
        // The bolts are placed by the camera, not the player: height 4 at camera x offsets -3, -2,
        // 0 and +3.
        Vector3 posCamera = Camera.main.transform.position;
        GameObject instanceObjectG = (GameObject)Instantiate(thunderGreen, new Vector3(posCamera.x, 4, -3), Quaternion.identity);
        instanceObjectG.GetComponent<ThunderMove>().moveForward = false;
        GameObject instanceObjectR = (GameObject)Instantiate(thunderRed, new Vector3(posCamera.x - 3, 4, -3), Quaternion.identity);
        GameObject instanceObjectY = (GameObject)Instantiate(thunderYellow, new Vector3(posCamera.x + 3, 4, -3), Quaternion.identity);
        GameObject instanceObjectR2 = (GameObject)Instantiate(thunderRed, new Vector3(posCamera.x - 2, 4, -3), Quaternion.identity);
        instanceObjectR2.GetComponent<ThunderMove>().moveForward = false;
        instanceObjectOhter.transform.parent = this.transform;
        GameObject instanceObjecDL = (GameObject)Instantiate(dustLeft, new Vector3(pos.x-1 , pos.y-0.5f, pos.z), Quaternion.identity);
        GameObject instanceObjecRL = (GameObject)Instantiate(dustRight, new Vector3(pos.x+1, pos.y- 0.5f, pos.z), Quaternion.identity);
        GameObject instanceObjecDL2 = (GameObject)Instantiate(dustLeft, new Vector3(pos.x-0.5f, pos.y- 0.5f, pos.z), Quaternion.identity);
        GameObject instanceObjecRL2 = (GameObject)Instantiate(dustRight, new Vector3(pos.x+0.5f, pos.y - 0.5f, pos.z), Quaternion.identity);
        Destroy(instanceObjectOhter,3.0f);
        Destroy(instanceObjectG, 3.0f);
        Destroy(instanceObjectR, 3.0f);
        Destroy(instanceObjectY, 3.0f);
        Destroy(instanceObjectR2, 3.0f);
        Destroy(instanceObjecDL, 2.2f);
        Destroy(instanceObjecRL, 2.2f);
        Destroy(instanceObjecDL2, 2.2f);
        Destroy(instanceObjecRL2, 2.2f);
    }

    /// <summary>
    /// Spawns a glow and four dust puffs at the player, then the beam 1.69 units ahead on the
    /// facing side; all are destroyed after 1.8 or 2.2 s.
    /// </summary>
    private void InstancePower(Vector3 pos)
    {

        GameObject instanceObjectOhter = (GameObject)Instantiate(glow, pos, Quaternion.identity);
        instanceObjectOhter.transform.parent = this.transform;
        GameObject instanceObjecDL = (GameObject)Instantiate(dustLeft, new Vector3(pos.x - 1, pos.y - 0.5f, pos.z), Quaternion.identity);
        GameObject instanceObjecRL = (GameObject)Instantiate(dustRight, new Vector3(pos.x + 1, pos.y - 0.5f, pos.z), Quaternion.identity);
        GameObject instanceObjecDL2 = (GameObject)Instantiate(dustLeft, new Vector3(pos.x - 0.5f, pos.y - 0.5f, pos.z), Quaternion.identity);
        GameObject instanceObjecRL2 = (GameObject)Instantiate(dustRight, new Vector3(pos.x + 0.5f, pos.y - 0.5f, pos.z), Quaternion.identity);
        // A negative LineScript.distance means facing left, so the beam goes to the left and its
        // scale is negated on x and y to mirror it.
        if (LineScript.distance < 0)
        {
            powerObject = (GameObject)Instantiate(power, new Vector3(pos.x - 1.69f, pos.y - 0.1f, pos.z), Quaternion.Euler(new Vector3(180f, 0f, 0f)));
            powerObject.transform.localScale = new Vector3(-powerObject.transform.localScale.x, -powerObject.transform.localScale.y, powerObject.transform.localScale.z);
        }
        else
        {
            powerObject = (GameObject)Instantiate(power, new Vector3(pos.x + 1.69f, pos.y + 0.1f, pos.z), Quaternion.Euler(new Vector3(180f, 0f, 0f)));

        }
        Destroy(powerObject, 1.8f);
        Destroy(instanceObjectOhter, 2.2f);
        Destroy(instanceObjecDL, 2.2f);
        Destroy(instanceObjecRL, 2.2f);
        Destroy(instanceObjecDL2, 2.2f);
        Destroy(instanceObjecRL2, 2.2f);
    }
 
    /// <summary>
    /// Fist combos run six steps, hit1 to hit6.
    /// </summary>
    private void hit()
    {
        isHitEnd = false;
        hitTotal = 6;
        StartCoroutine(PlayAnimationAsync("hit" + hitCount));
    }

    private void sword()
    {
        isHitEnd = false;
        hitTotal = 3;
        // Clamped because sword clips go up to sword3; a count left at 5 by punches plays sword3
        // and then wraps.
        if (hitCount > 3)
        {
            hitCount = 3;
        }
        StartCoroutine(PlayAnimationAsync("sword" + hitCount));
        

    }

    private void hammer()
    {
        isHitEnd = false;
        hitTotal = 3;
        if (hitCount > 3)
        {
            hitCount = 3;
        }
        StartCoroutine(PlayAnimationAsync("hammer" + hitCount));
    }

    /// <summary>
    /// Sets hitTotal to 6, so kicks after a weapon combo run up to kick6.
    /// </summary>
    private void kick()
    {
        isKickEnd = false;
        hitTotal = 6;
        StartCoroutine(PlayAnimationAsync("kick" + hitCount));
    }
    /// <summary>
    /// Clearing isRollKick here blocks another roll kick until the player moves.
    /// </summary>
    private void rollKick()
    {
        isRollKick = false;
        StartCoroutine(PlayAnimationRollKick());
    }

    private void flyKick()
    {
        StartCoroutine(PlayAnimationFlyKick());
    }

    private void flyHit()
    {
        StartCoroutine(PlayAnimationFlyHit());
    }
    /// <summary>
    /// Plays the fly hit, waits the length reported right after Play, then clears isFlyHit so the
    /// idle and Run checks can run again.
    /// </summary>
    IEnumerator PlayAnimationFlyHit()
    {
        _animator.Play(Animator.StringToHash("hitfly"));
        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        yield return new WaitForSeconds(stateInfo.length);
        isFlyHit = false;
    }
    IEnumerator PlayAnimationFlyKick()
    {
        _animator.Play(Animator.StringToHash("kickfly"));
        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        yield return new WaitForSeconds(stateInfo.length);
        isFlyKick = false;
    }

    /// <summary>
    /// Waits for the roll kick clip; isRollKick is only set again by moving.
    /// </summary>
    IEnumerator PlayAnimationRollKick()
    {
        _animator.Play(Animator.StringToHash("rolekick"));
        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        yield return new WaitForSeconds(stateInfo.length);
    }

    /// <summary>
    /// Plays the named clip and moves the combo on; everything before the first yield runs inside
    /// StartCoroutine, so callers see the new hitCount and isJumbKick at once.
    /// </summary>
    IEnumerator PlayAnimationAsync(string animationName) {
        _animator.Play(Animator.StringToHash(animationName));
        hitCount += 1;
        
        // Wraps after the last step: with hitTotal 6, a count of 6 becomes 7, which is reset to 1,
        // and isJumbKick marks that the final step played.
        if (hitCount >= hitTotal + 1)
        {
            hitCount = 1;
            isJumbKick = true;
        }
        else
        {
            isJumbKick = false;
        }

        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);

        // Waits the clip length plus 0.65 s for six-step combos, 0.5 s less than the length for
        // swords, and the plain length otherwise; the coroutine then ends.
        if (hitTotal == 6)
        {
            yield return new WaitForSeconds(stateInfo.length + 0.65f);
        }
        else
        {
            if (animationName.IndexOf("sword") >= 0)
            {
                yield return new WaitForSeconds(stateInfo.length -0.5f);
            }
            else {
                yield return new WaitForSeconds(stateInfo.length);
            }
        }
    }
    #endregion

    #region player bloodBleeding
    /// <summary>
    /// Places high blood at the enemy: facing right it moves by (+marginX, +marginY), facing left
    /// it is mirrored and moves only half as far back, so margins 1 and 0.8 give (x+1, y+0.8) or
    /// (x-0.5, y+0.8).
    /// </summary>
    private void InstanceBloodHight(Transform colTransform, float marginX, float marginY)
	{
        
        Vector3 pos = colTransform.position;

        GameObject gb = (GameObject)Instantiate(bloodHight, pos, transform.localRotation);
        if (!isBack)
        {
            gb.transform.position = new Vector3(gb.transform.position.x + marginX, gb.transform.position.y + marginY,
                gb.transform.position.z);
        }
        else
        {
            gb.transform.localScale = new Vector3(-gb.transform.localScale.x, gb.transform.localScale.y, gb.transform.localScale.z);
            gb.transform.position = new Vector3(gb.transform.position.x - marginX / 2, gb.transform.position.y + marginY,
                gb.transform.position.z);
        }
        Destroy(gb, 0.3f);
	}


    /// <summary>
    /// Same placement as the high blood, with the sword blood prefab.
    /// </summary>
    private void InstanceBloodSword(Transform colTransform, float marginX, float marginY)
    {

        Vector3 pos = colTransform.position;
        GameObject gb = (GameObject)Instantiate(bloodSword, pos, transform.localRotation);
        if (!isBack)
        {
            gb.transform.position = new Vector3(gb.transform.position.x + marginX, gb.transform.position.y + marginY,
                gb.transform.position.z);
        }
        else
        {
            gb.transform.localScale = new Vector3(-gb.transform.localScale.x, gb.transform.localScale.y, gb.transform.localScale.z);
            gb.transform.position = new Vector3(gb.transform.position.x - marginX / 2, gb.transform.position.y + marginY,
                gb.transform.position.z);
        }
        Destroy(gb, 0.3f);
    }

    /// <summary>
    /// Same placement again for the low blood prefab; callers pass margins 1 and 0.3.
    /// </summary>
    private void InstanceBloodLow(Transform colTransform, float marginX, float marginY)
	{
        Vector3 pos = colTransform.position;
        GameObject gb = (GameObject)Instantiate(bloodLow, pos, transform.localRotation);
        if (!isBack)
        {
            gb.transform.position = new Vector3(gb.transform.position.x + marginX, gb.transform.position.y + marginY,
                gb.transform.position.z);
        }
        else
        {
            gb.transform.localScale = new Vector3(-gb.transform.localScale.x, gb.transform.localScale.y, gb.transform.localScale.z);
            gb.transform.position = new Vector3(gb.transform.position.x - marginX / 2, gb.transform.position.y + marginY,
                gb.transform.position.z);
        }
        Destroy(gb, 0.3f);
	}
    #endregion

    #region player HitEffectLight
    /// <summary>
    /// Same placement with hitLight1, destroyed after 0.5 s; low hits pass zero margins, so it sits
    /// on the enemy.
    /// </summary>
    private void InstanceHitLight1(Transform colTransform, float marginX, float marginY)
    {
        Vector3 pos = colTransform.position;
        GameObject gb = (GameObject)Instantiate(hitLight1, pos, transform.localRotation);
        if (!isBack)
        {
            gb.transform.position = new Vector3(gb.transform.position.x + marginX, gb.transform.position.y + marginY,
                gb.transform.position.z);
        }
        else
        {
            gb.transform.localScale = new Vector3(-gb.transform.localScale.x, gb.transform.localScale.y, gb.transform.localScale.z);
            gb.transform.position = new Vector3(gb.transform.position.x - marginX / 2, gb.transform.position.y + marginY,
                gb.transform.position.z);
        }
        Destroy(gb, 0.5f);
    }

    /// <summary>
    /// Same placement with hitLight2; its 0.2 s life is the shortest of the three.
    /// </summary>
    private void InstanceHitLight2(Transform colTransform, float marginX, float marginY)
    {
        Vector3 pos = colTransform.position;
        GameObject gb = (GameObject)Instantiate(hitLight2, pos, transform.localRotation);
        if (!isBack)
        {
            gb.transform.position = new Vector3(gb.transform.position.x + marginX, gb.transform.position.y + marginY,
                gb.transform.position.z);
        }
        else
        {
            gb.transform.localScale = new Vector3(-gb.transform.localScale.x, gb.transform.localScale.y, gb.transform.localScale.z);
            gb.transform.position = new Vector3(gb.transform.position.x - marginX / 2, gb.transform.position.y + marginY,
                gb.transform.position.z);
        }
        Destroy(gb, 0.2f);
    }

    /// <summary>
    /// Same placement with hitLight3 for finishers, destroyed after 0.5 s.
    /// </summary>
    private void InstanceHitLight3(Transform colTransform, float marginX, float marginY)
    {
        Vector3 pos = colTransform.position;
        GameObject gb = (GameObject)Instantiate(hitLight3, pos, transform.localRotation);
        if (!isBack)
        {
            gb.transform.position = new Vector3(gb.transform.position.x + marginX, gb.transform.position.y + marginY,
                gb.transform.position.z);
        }
        else
        {
            gb.transform.localScale = new Vector3(-gb.transform.localScale.x, gb.transform.localScale.y, gb.transform.localScale.z);
            gb.transform.position = new Vector3(gb.transform.position.x - marginX / 2, gb.transform.position.y + marginY,
                gb.transform.position.z);
        }
        Destroy(gb, 0.5f);
    }
    #endregion

    #region player showBlood
    /// <summary>
    /// Maps current health to an x between the bar's empty and full positions and starts sliding
    /// the bar there.
    /// </summary>
    private void ShowHPBar()
    {
        float currentxPosition = MapValue(currentHealth, 0, maxHealth, minXValue, maxXvalue);
        StartCoroutine(CoolShowHP(healthTransform.localPosition.x, currentxPosition));
    }

    /// <summary>
    /// Moves the bar left 8 units per step until it passes the target; from 100 to 0 it stops at 4,
    /// and a target to the right leaves it where it is.
    /// </summary>
    IEnumerator CoolShowHP(float currentXPos, float nextXpos)
    {
        var xpos = currentXPos;        
        while (xpos >= nextXpos)
        {           
            healthTransform.localPosition = new Vector3(xpos, cacheY);
            // A 0.001 s wait still resumes no sooner than the next frame, so the slide moves about
            // 8 units per frame.
            yield return new WaitForSeconds(0.001f);
            xpos -= 8;
        }
    }

    #endregion

    #region player mana
    /// <summary>
    /// Same mapping for mana, between the empty and full positions cached in Start.
    /// </summary>
    private void ShowManaBar()
    {
        float currentxPosition = MapValue(currentMana, 0, maxMana, minXValueMana, maxXvalueMana);
        StartCoroutine(CoolShowMana(manaTransform.localPosition.x, currentxPosition));
    }

    /// <summary>
    /// Moves the mana bar right 8 units per step until it passes the target; a lower target leaves
    /// the bar unchanged.
    /// </summary>
    IEnumerator CoolShowMana(float currentXPos, float nextXpos)
    {

        var xpos = currentXPos;        
        while (xpos <= nextXpos)
        {
            
            manaTransform.localPosition = new Vector3(xpos, cacheYMana);
            yield return new WaitForSeconds(0.001f);
            xpos += 8;
        }

    }

    /// <summary>
    /// Leftward counterpart, started by the mana setter when mana is spent to 0.
    /// </summary>
    IEnumerator CoolDownShowMana(float currentXPos, float nextXpos)
    {
        float xpos = currentXPos;
        while (xpos >= nextXpos)
        {
            manaTransform.localPosition = new Vector3(xpos, cacheYMana);
            yield return new WaitForSeconds(0.001f);
            xpos -= 8;
        }

    }
    #endregion

    /// <summary>
    /// Linear map from [inMin, inMax] to [outMin, outMax]: 250 of 1000 onto -100..100 gives -50;
    /// values outside the input range map outside the output range.
    /// </summary>
    private float MapValue(float x, float inMin, float inMax, float outMin, float outMax)
    {
        return ((x - inMin) * (outMax - outMin) / (inMax - inMin) + outMin);
    }

    #region playDie and playHit
    /// <summary>
    /// Plays one hit reaction at a time: calls made while one is playing return at once, so only
    /// the first request counts.
    /// </summary>
    IEnumerator PlayHit(string animName, int kind)
    {
        if (isHitPlaying)
        {
            yield break;
        }
        isHitPlaying = true;
        _animator.Play(Animator.StringToHash(animName));
        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        // Waits the clip length plus 0.65 s, then clears the flag for that kind (1 stomach, 2
        // head, 3 floor) and starts the death if health is 0 or less.
        yield return new WaitForSeconds(stateInfo.length + 0.65f);
        if (kind == 1)
        {
            isStomach = false;
            if (CurrenBlood <= 0)
            {
                StartCoroutine(PlayerDie());
            }
        }
        else if (kind == 2)
        {
            isHead = false;
            if (CurrenBlood <= 0)
            {
                StartCoroutine(PlayerDie());
            }
        }
        else if (kind == 3)
        {
            isFloor = false;
            if (CurrenBlood <= 0)
            {
                StartCoroutine(PlayerDie());
            }
        }
        isHitPlaying = false;


    }
    /// <summary>
    /// False from the start of a punch or weapon combo until the player next moves; the idle branch
    /// waits for it.
    /// </summary>
    private bool isHitEnd = false;
    /// <summary>
    /// Guard for PlayHit, true for the length of one reaction.
    /// </summary>
    private bool isHitPlaying = false;
    /// <summary>
    /// Kick counterpart of isHitEnd, also set back to true only by moving.
    /// </summary>
    private bool isKickEnd = false;
    /// <summary>
    /// Set by PlayAnimationAsync when a combo wraps; the kick branch turns it into a leap and then
    /// clears it.
    /// </summary>
    private bool isJumbKick = false;
    /// <summary>
    /// Marks the player dead, plays the death clip and sound, and destroys the whole object after
    /// the clip's length.
    /// </summary>
    private IEnumerator PlayerDie()
    {
        isDestroy = true;
        _animator.Play(Animator.StringToHash("PlayerDie"));
        audio.PlayOneShot(playerDie);
        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        yield return new WaitForSeconds(stateInfo.length);
        Destroy(this.gameObject);
    }


    #endregion
}
