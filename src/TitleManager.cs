/*
 * Slides this object between y 30 (shown) and about y 250 (hidden) at 1000 units per second. Each
 * click on btn_Title flips the direction, and Update continues from the current Y, so a click
 * mid-slide reverses it.
 */
using UnityEngine;

public class TitleManager : MonoBehaviour {
    private bool Ishow = false;
    private float speed = 1000f;
    public GameObject btn_Title;
    private float Y = 250f;
    private float Y0;
    public static TitleManager _instance;
    public static TitleManager Instance
    {
        get { return _instance; }
    }
    void Awake()
    {
        if (_instance == null)
        {
            _instance = this;
        }
    }
    // Use this for initialization
    void Start () {
        if(btn_Title != null)
            UIEventListener.Get(btn_Title).onClick = CallBack;
	}
	
	// Update is called once per frame
	void Update () {
        if (Ishow)
        {
            // At 60 fps each step is about 16.7, so the 220-unit drop to 30 takes roughly 0.22 s;
            // the last step is clamped to exactly 30.
            if (Y > 30f)
            {
                Y -= speed * Time.deltaTime;
                gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, Y, gameObject.transform.localPosition.z);
            }
            else
            {
                Y = 30f;
                gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, Y, gameObject.transform.localPosition.z);
            }
            if(Y0 < 100f)
            {
                Y0 += speed * Time.deltaTime;
            }
            else
            {
                Y0 = 100f;
            }
        }
        else
        {
            // The upward move has no clamp and runs while Y is at most 250, so it stops one step
            // past 250. Starting hidden at Y 250, the first frame already moves the object to
            // about 266.7 at 60 fps.
            if (Y <= 250f)
            {
                Y += speed * Time.deltaTime;
                gameObject.transform.localPosition = new Vector3(gameObject.transform.localPosition.x, Y, gameObject.transform.localPosition.z);
            }
            if (Y0 > 0f)
            {
                Y0 -= speed * Time.deltaTime;
            }
            else
            {
                Y0 = 0f;
            }
        }
	}

    private void CallBack(GameObject go)
    {
        Ishow = !Ishow;
    }
}
