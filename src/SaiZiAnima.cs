/*
 * Animates a rolling die. Until `SetInfo` is called, each `Update` cycles the die sprite and moves
 * `Saizi1` around a circle of radius `R`. `SetInfo` freezes it on the face `point` and destroys
 * the object two seconds later. The first instance to run `Awake` becomes `Instance`.
 */
using UnityEngine;

public class SaiZiAnima : MonoBehaviour 
{
    #region 变量和属性

    public GameObject Saizi1;
    public float R;
    public float speed;

    private float x;
    private float y = 30.0f;
    private int contral = 1;
    private bool stop;

    private int sprCount = 1;

    public static SaiZiAnima _instance;
    /// <summary>
    /// 骰子数值
    /// </summary>
    public int point = 1;

    public static SaiZiAnima Instance
    {
        get
        {
            return _instance;
        }
    }
    #endregion

    #region 方法

	// Use this for initialization
	void Awake()
	{
        if (_instance == null)
        {
            _instance = this;
        }
	}
	
	void Start () 
	{
	}

    void OnGUI()
    {
    }

    void Update()
    {
        if (!stop)
        {
            // Shows "dice_01" to "dice_05", then spends one frame resetting the counter without
            // changing the sprite.
            if (sprCount <= 5)
            {
                Saizi1.GetComponent<UISprite>().spriteName = "dice_0" + sprCount;
                sprCount++;
            }
            else
            {
                sprCount = 1;
            }
            
            // `contral` reverses at ±R. Because y takes the sign of `contral`, moving right traces
            // the upper half of the circle and moving left the lower half.
            if (x >= R)
            {
                contral = -1;
            }
            if (x <= -R)
            {
                contral = 1;
            }
            x += contral * speed * Time.deltaTime;
            y = (contral * Mathf.Sqrt(MathResurt()));
            // Positions outside a ±31 box are not applied. For example, with `R` 40 and x at 35
            // the die keeps its previous position.
            if (x < 31 && y < 31 && y > -31 && x > -31)
            {
                Saizi1.transform.localPosition = new Vector3(x, y, 0);
            }
        }
        else
        {
            // `point` is read every frame after stopping, so it can still be changed before the
            // object is destroyed.
            Saizi1.GetComponent<UISprite>().spriteName = "dice_" + point;
        }
    }

    private float MathResurt()
    {
        // Returns zero when x has overshot `R`, so the square root in `Update` never gets a
        // negative argument.
        if (((R * R) - (x * x)) >=0)
        {
            return ((R * R) - (x * x));
        }
        else
        {
            return 0;
        }
    }

    public void SetInfo()
    {
        stop = true;
        StartCoroutine(Utility.Wait(2f, HideSelf));
    }

    public void HideSelf()
    {
        NGUITools.Destroy(gameObject);
    }

    #endregion
}
