/*
 * Drives a thrown shot or bomb through contact, explosion and removal. Ordinary shots vanish on
 * reaching the camera-edge collider or after their lifetime. Bombs play a throw animation, then
 * explode on touching background, enemy or BGDie colliders, marking touched enemies as damaged
 * through EnemyControl. The explosion coroutine sets isExplore, which Update reads to freeze the
 * body's physics. Both kinds spawn a short-lived particle effect on contact.
 */
using UnityEngine;
using System.Collections;

public class BulletDestroyScript : MonoBehaviour
{
    public GameObject particleShot;
    public bool isBomb;
    Animator _animator;
    public AudioClip explore;

    /// <summary>
    /// When false, contact starts no explosion and spawns no hit effect, and ordinary shots are not
    /// removed at the camera edge.
    /// </summary>
    public bool isDestroy = true;

    /// <summary>
    /// Counts stay callbacks against qualifying colliders; only the first two widen the blast area.
    /// </summary>
    private int count = 0;
    private bool isExplore;

    void Start()
    {
        _animator = GetComponent<Animator>();

        //Ném boom
        if (isBomb)
        {
            _animator.Play(Animator.StringToHash("throw"));
        }
    }

    #region COLLISION
    void OnTriggerStay2D(Collider2D col)
    {
        if (isBomb)
        {
            // A bomb still touching a qualifying collider keeps marking enemies and restarting the
            // explosion coroutine each physics step, with no sound, unlike the enter handler.
            if (col.name.IndexOf("BGCollider") >= 0 || col.name.IndexOf("Enemy") >= 0 || col.name.IndexOf("BGDie") >= 0)
            {
                if (isDestroy)
                    StartCoroutine(Explore());

                if (col.name.IndexOf("Enemy") >= 0)
                {
                    col.gameObject.GetComponent<EnemyControl>().isFloor = true;
                    col.gameObject.GetComponent<EnemyControl>().isBulletDamage = true;
                }
                count++;

                if (count <= 2)
                {
                    BoxCollider2D myBoxCollider2D = gameObject.AddComponent<BoxCollider2D>();
                    // Integer division then conversion: count 1 gives (1+1)/2 = 1, centre (1,0);
                    // count 2 gives -2/2 = -1, centre (-1,0), so the two extra triggers sit right
                    // and left, each removed after 2 seconds.
                    if (count == 1)
                        myBoxCollider2D.center = new Vector2((count + 1) / 2, 0);
                    else
                        myBoxCollider2D.center = new Vector2(-count / 2, 0);
                    myBoxCollider2D.size = new Vector2(1, 1);
                    myBoxCollider2D.isTrigger = true;
                    Destroy(myBoxCollider2D, 2f);
                }

            }
            // Once the explode state is playing, any enemy in contact is marked, even if it is not
            // a named qualifying collider check above.
            if (_animator.GetCurrentAnimatorStateInfo(0).IsName("explore"))
            {
                if (col.name.IndexOf("Enemy") >= 0)
                {
                    col.gameObject.GetComponent<EnemyControl>().isFloor = true;
                    col.gameObject.GetComponent<EnemyControl>().isBulletDamage = true;
                }
            }
        }

    }
    void OnTriggerEnter2D(Collider2D col)
    {
        if (isBomb)
        {
            if (col.gameObject.name.IndexOf("BGCollider") >= 0 || col.gameObject.name.IndexOf("Enemy") >= 0 || col.gameObject.name.IndexOf("BGDie") >= 0)
            {
                if (isDestroy)
                {
                    // The explosion sound plays only here, on first contact.
                    audio.PlayOneShot(explore);
                    StartCoroutine(Explore());
                }
                if (col.name.IndexOf("Enemy") >= 0)
                {
                    col.gameObject.GetComponent<EnemyControl>().isFloor = true;
                    col.gameObject.GetComponent<EnemyControl>().isBulletDamage = true;
                }
            }
            AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo(0);
            if (info.IsName("explore"))
            {
                if (col.name.IndexOf("Enemy") >= 0)
                {
                    col.gameObject.GetComponent<EnemyControl>().isFloor = true;
                    col.gameObject.GetComponent<EnemyControl>().isBulletDamage = true;
                }
            }

        }
        else
            if (col.gameObject.name.IndexOf("ColliderMaxCamera") >= 0 && isDestroy)
        {
            // Only ordinary shots are removed at the camera edge; bombs never take this branch.
            Destroy(gameObject);
        }
        if (particleShot != null && isDestroy)
        {
            // No effect is spawned at the camera-edge collider, only on real hits.
            if (col.gameObject.name.IndexOf("ColliderMaxCamera") < 0)
            {
                GameObject effect = (GameObject)Instantiate(particleShot, transform.position, Quaternion.identity);
                Destroy(effect, 1f);
            }
        }

    }

    IEnumerator Explore()
    {
        // Enlarges the sprite so the explosion covers a wider area than the thrown bomb.
        transform.localScale = new Vector3(2.8f, 2.8f, 1f);
        _animator.Play(Animator.StringToHash("explore"));
        isExplore = true;
        // The animator switches to the new state on its next update, a frame later.
        yield return null;
        AnimatorStateInfo stateInfo = _animator.GetCurrentAnimatorStateInfo(0);
        if (stateInfo.IsName("explore"))
        {
            // Waits one full pass of the explosion clip, then removes the bomb 0.3 seconds later.
            yield return new WaitForSeconds(stateInfo.length);
            Destroy(gameObject, 0.3f);
        }
        yield return null;

    }
    #endregion

    void Update()
    {
        if (isExplore)
        {
            // Kinematic stops gravity and collisions from moving the bomb while it explodes.
            rigidbody2D.isKinematic = true;
            isExplore = false;
        }


        // Caps lifetime: 1.5 seconds for ordinary shots, 10.5 for bombs that never explode.
        if (!isBomb)
        {
            Destroy(gameObject, 1.5f);
        }
        else
            Destroy(gameObject, 10.5f);
    }

}
