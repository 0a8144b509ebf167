using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// A rocket takes the first circle index that ButtonAction queued in listCircle, flies to the object
/// "Circle" + index and, on reaching it, removes the circle and itself. With no circle it removes
/// itself.
/// </summary>
public class Rocket : MonoBehaviour
{
    public static List<int> listCircle = new List<int>();
    public float speed = 12f;

    private GameObject circle;

    void Start()
    {
        if (listCircle.Count > 0)
        {
            circle = GameObject.Find("Circle" + listCircle[0]);
            listCircle.RemoveAt(0);
        }
    }

    void Update()
    {
        if (circle == null)
        {
            Destroy(gameObject);
            return;
        }

        Vector3 toCircle = circle.transform.position - transform.position;
        if (toCircle.magnitude <= speed * Time.deltaTime)
        {
            Destroy(circle);
            Destroy(gameObject);
        }
        else
        {
            transform.position += toCircle.normalized * speed * Time.deltaTime;
        }
    }
}
