// Small working replacement of the outside 2D character controller (not its code): the members that
// PlayerAction calls. The ground is the line y = 0; the object's trigger messages are passed on to
// the controller's events.
using System;
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
    public event Action<RaycastHit2D> onControllerCollidedEvent;
    public event Action<Collider2D> onTriggerEnterEvent;
    public event Action<Collider2D> onTriggerExitEvent;

    public Vector3 velocity;
    public bool isGrounded;

    // Moves the object; a move that would go below the ground stops on it.
    public void move(Vector3 deltaMovement)
    {
        Vector3 from = transform.position;
        Vector3 to = from + deltaMovement;
        isGrounded = to.y <= 0;
        if (isGrounded)
        {
            to.y = 0;
            if (onControllerCollidedEvent != null)
                onControllerCollidedEvent(new RaycastHit2D { normal = new Vector2(0, 1) });
        }
        transform.position = to;
        if (Time.deltaTime > 0)
            velocity = (to - from) / Time.deltaTime;
    }

    void OnTriggerEnter2D(Collider2D col)
    {
        if (onTriggerEnterEvent != null)
            onTriggerEnterEvent(col);
    }

    void OnTriggerExit2D(Collider2D col)
    {
        if (onTriggerExitEvent != null)
            onTriggerExitEvent(col);
    }
}
