/*
 * Bobs this object along y at speed units per second; count tracks the offset from the start and
 * flips direction once it passes length or -length, so the object swings about 2*length, first
 * toward +y when speed is positive.
 */
using UnityEngine;

public class OutCardTarget : MonoBehaviour
{

    private float count = 0f;
    private int contral = 1;
    public float speed = 0;
    public float length = 0;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        if (count > length)
        {
            contral = -1;
        }
        if (count < -length)
        {
            contral = 1;
        }
        float y = gameObject.transform.localPosition.y + contral * speed * Time.deltaTime;
        gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, y, gameObject.transform.localPosition.z);
        count += contral * speed * Time.deltaTime;
    }
}
