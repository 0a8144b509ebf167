// Small working replacement of the outside 2D character controller (not its code): the members that
// PlayerAction calls. The ground is the line y = 0; a sideways move stops at the side of a solid
// (non-trigger) box of another live object; the object's trigger messages are passed on to the
// controller's events.
using System;
using UnityEngine;

public class CharacterController2D : MonoBehaviour
{
    public event Action<RaycastHit2D> onControllerCollidedEvent;
    public event Action<Collider2D> onTriggerEnterEvent;
    public event Action<Collider2D> onTriggerExitEvent;

    public Vector3 velocity;
    public bool isGrounded;

    // Moves the object; a move that would go below the ground stops on it, one that would carry the
    // object's box sideways into a solid box stops at that box's side.
    public void move(Vector3 deltaMovement)
    {
        Vector3 from = transform.position;
        Vector3 to = from + deltaMovement;
        BoxCollider2D own = GetComponent<BoxCollider2D>();
        if (own && deltaMovement.x != 0)
        {
            Rect a = own.box;
            foreach (GameObject g in Host.objects)
            {
                BoxCollider2D wall = g.GetComponent<BoxCollider2D>();
                if (g == gameObject || !wall || wall.isTrigger)
                    continue;
                Rect b = wall.box;
                bool leftOf = a.x + a.width / 2 < b.x + b.width / 2;
                bool across = deltaMovement.x > 0 ? leftOf && to.x - from.x + a.x + a.width > b.x
                    : !leftOf && to.x - from.x + a.x < b.x + b.width;
                if (across && a.y < b.y + b.height && b.y < a.y + a.height)
                    to.x = deltaMovement.x > 0 ? from.x + b.x - a.x - a.width : from.x + b.x + b.width - a.x;
            }
        }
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
