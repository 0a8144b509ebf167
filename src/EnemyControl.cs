using UnityEngine;
using System.Collections;

/// <summary>
/// Drives one enemy. It reels from the flags the player's hits and bombs set, loses blood, and dies at
/// 0 blood, counting a kill and its gold. Otherwise it runs at the player once in sight, stands when
/// it touches the player and strikes at hitRate.
/// </summary>
public class EnemyControl : MonoBehaviour
{
    //enemy state, set by the player's hits and by bombs
    public bool isHead = false;
    public bool isStomach = false;
    public bool isFloor = false;
    public bool isBack = false;
    public bool isBulletDamage = false;

    public int CurrentEnemyBlood = 100;
    public int damageBullet = 10;
    public int gold = 50;

    public float sight = 6f;
    public float runSpeed = 3f;
    public float pushSpeed = 0.5f;
    public float hitRate = 0.5f;

    Animator _animator;
    GameObject player;
    private float timeToHit;
    private bool isTouchPlayer;
    private bool isReel;
    private bool isDie;

    void Start()
    {
        _animator = GetComponent<Animator>();
        player = GameObject.Find("Player");
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (col.name.IndexOf("Player") >= 0)
        {
            // The first strike comes one interval after touching.
            isTouchPlayer = true;
            timeToHit = Time.time + 1 / hitRate;
        }
        // Bullets, rockets, thunder, fire and the power beam hurt like a bullet; the enemy reels as
        // from a head hit.
        else if (col.name.IndexOf("Bullet") >= 0 || col.name.IndexOf("rocket") >= 0 || col.name.IndexOf("thunder") >= 0
            || col.name.IndexOf("fire") >= 0 || col.name.IndexOf("Line") >= 0)
        {
            isBulletDamage = true;
        }
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (col.name.IndexOf("Player") >= 0)
        {
            isTouchPlayer = false;
        }
    }

    void Update()
    {
        if (isDie || PlayerAction.isDestroy)
        {
            return;
        }

        if (CurrentEnemyBlood <= 0)
        {
            StartCoroutine(EnemyDie());
        }
        else if (isReel)
        {
            // Pushed away on the recoil side: isBack sends it left, otherwise right.
            float side = isBack ? -1 : 1;
            transform.position += new Vector3(side * pushSpeed * Time.deltaTime, 0, 0);
        }
        else if (isFloor)
        {
            StartCoroutine(PlayHit("Floor", 3));
        }
        else if (isHead || isBulletDamage)
        {
            StartCoroutine(PlayHit("Head", 2));
        }
        else if (isStomach)
        {
            StartCoroutine(PlayHit("Stomach", 1));
        }
        else if (player != null)
        {
            float distance = player.transform.position.x - transform.position.x;
            isBack = distance > 0;
            if (isTouchPlayer)
            {
                _animator.Play(Animator.StringToHash("Idle"));
                if (Time.time >= timeToHit)
                {
                    timeToHit = Time.time + 1 / hitRate;
                    PlayerAction playerAction = player.GetComponent<PlayerAction>();
                    if (Random.Range(0, 2) == 0)
                    {
                        playerAction.isHead = true;
                        playerAction.CurrenBlood -= playerAction.damageHeadPlayer;
                    }
                    else
                    {
                        playerAction.isStomach = true;
                        playerAction.CurrenBlood -= playerAction.damageStomachPlayer;
                    }
                }
            }
            else if (Mathf.Abs(distance) <= sight)
            {
                _animator.Play(Animator.StringToHash("Run"));
                float side = isBack ? 1 : -1;
                transform.position += new Vector3(side * runSpeed * Time.deltaTime, 0, 0);
            }
            else
            {
                _animator.Play(Animator.StringToHash("Idle"));
            }
        }
    }

    /// <summary>
    /// Plays the hit state for its clip ("Floor" is followed by "GetUp"), then clears its flag; a
    /// flag set meanwhile starts the next reaction. A bullet's damage is taken once per reaction.
    /// </summary>
    IEnumerator PlayHit(string animName, int kind)
    {
        isReel = true;
        if (isBulletDamage)
        {
            CurrentEnemyBlood -= damageBullet;
            isBulletDamage = false;
        }
        _animator.Play(Animator.StringToHash(animName));
        yield return new WaitForSeconds(_animator.GetCurrentAnimatorStateInfo(0).length);
        if (kind == 1)
        {
            isStomach = false;
        }
        else if (kind == 2)
        {
            isHead = false;
        }
        else if (!isDie)
        {
            _animator.Play(Animator.StringToHash("GetUp"));
            yield return new WaitForSeconds(_animator.GetCurrentAnimatorStateInfo(0).length);
            isFloor = false;
        }
        isReel = false;
    }

    IEnumerator EnemyDie()
    {
        isDie = true;
        ButtonAction.enemyTotal++;
        ButtonAction.goldTotal += gold;
        _animator.Play(Animator.StringToHash("PlayerDie"));
        yield return new WaitForSeconds(_animator.GetCurrentAnimatorStateInfo(0).length);
        Destroy(gameObject);
    }
}
