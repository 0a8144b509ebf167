using UnityEngine;
using System.Collections;

/// <summary>
/// Moves a thunder bolt or a fire shot steadily along moveVelocity, mirrored on x when moveForward is
/// false. The fire, which nothing else destroys, is removed after lifeTime.
/// </summary>
public class ThunderMove : MonoBehaviour
{
    public bool moveForward = true;
    public Vector3 moveVelocity = new Vector3(1, 0, 0);
    public float speed = 8f;
    public float lifeTime = 3f;

    void Start()
    {
        Destroy(gameObject, lifeTime);
    }

    void Update()
    {
        Vector3 velocity = moveVelocity;
        if (!moveForward)
        {
            velocity.x = -velocity.x;
        }
        transform.position += velocity * speed * Time.deltaTime;
    }
}
