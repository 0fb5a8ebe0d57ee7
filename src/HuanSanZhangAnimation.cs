/*
 * Plays the direction animation for exchanging three cards. `ShowC3Anima` posts a tip and sets the
 * arrow sprite on whichever of `xueliuManager` or `xueliuMatchManager` exists, then raises one of
 * three flags. `Update` turns this object about z at `speed` degrees per second until the angle
 * passes the limit for that flag. It then snaps the rotation back to zero, lowers the flag and
 * calls `Clear`, which removes every child two seconds later. `Load3Card` adds the exchanged-card
 * prefab for a seat as such a child, so call it before the rotation ends if the cards should be
 * removed with it.
 */
using UnityEngine;


public class HuanSanZhangAnimation : MonoBehaviour
{
    /// <summary>
    /// 是否顺时针
    /// </summary>
    public bool isshun;

    /// <summary>
    /// 是否逆时针
    /// </summary>
    public bool isni;

    /// <summary>
    /// 是否对家
    /// </summary>
    public bool isdui;

    /// <summary>
    /// Set by the first instance to run `Awake`; later instances do not replace it.
    /// </summary>
    private static HuanSanZhangAnimation _instance;

    public static HuanSanZhangAnimation Instance
    {
        get
        {
            return _instance;
        }
    }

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

    /// <summary>
    /// 当前角度
    /// </summary>
    private float nowAngle;
    /// <summary>
    /// Degrees per second; at 500 a 90 degree turn takes about 0.18 s and a 180 degree turn about
    /// 0.36 s.
    /// </summary>
    private float speed = 500;
    void Update()
    {
        // Worked case at 60 fps: each frame subtracts about 8.3 degrees, so after 11 frames the
        // angle is about -91.7. The twelfth frame takes the reset branch.
        if (isshun)
        {
            if (nowAngle >= -90.0f)
            {
                nowAngle -= speed * Time.deltaTime;
                gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, nowAngle));
            }
            else
            {
                // The object does not stay at the end angle; it returns to zero and `nowAngle` is
                // cleared for the next call.
                gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                isshun = false;
                nowAngle = 0;
                Clear();
            }
                
        }
        if (isni)
        {
            // Same as above but counting up to just past +90.
            if (nowAngle <= 90.0f)
            {
                nowAngle += speed * Time.deltaTime;
                gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, nowAngle));
            }
            else
            {
                gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                isni = false;
                nowAngle = 0;
                Clear();
            }
        }
        if (isdui)
        {
            // The opposite-seat case turns twice as far, past +180.
            if (nowAngle <= 180.0f)
            {
                nowAngle += speed * Time.deltaTime;
                gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, nowAngle));
            }
            else
            {
                gameObject.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, 0));
                isdui = false;
                nowAngle = 0;
                Clear();
            }
        }
	}

    /// <summary>
    /// 清除方向箭头左右的子节点
    /// </summary>
    private void Clear()
    {
        // Removal is delayed by two seconds so the arrow and cards stay visible after the turn.
        StartCoroutine(Utility.Wait(2f, DeleSelf));
    }

    private void DeleSelf()
    {
        // Removes the first child repeatedly until none remain.
        while (gameObject.transform.childCount != 0)
        {
            NGUITools.Destroy(gameObject.transform.GetChild(0));
        }
    }

    /// <summary>
    /// 方向旋转动画
    /// </summary>
    /// <param name="type">类型，顺时针，逆时针，对家</param>
    public void ShowC3Anima(int type)
    {
        // Resets the angle so each call starts its turn from zero.
        nowAngle = 0;
        // `xueliuManager` takes precedence over `xueliuMatchManager`. If neither exists, the tip
        // and arrow are skipped but the rotation still starts.
        if (type == 0)
        {
            string str = "逆时针换牌";
            if (xueliuManager.Instance != null)
            {
                xueliuManager.Instance.AddHuTip(xueliuManager.Instance.ChatP0, str);
                xueliuManager.Instance.exchangeArrow.GetComponent<UISprite>().spriteName = "exchangedir3";
            }
            else if (xueliuMatchManager.Instance != null)
            {
                xueliuMatchManager.Instance.AddHuTip(xueliuMatchManager.Instance.ChatP0, str);
                xueliuMatchManager.Instance.exchangecardArrow.GetComponent<UISprite>().spriteName = "exchangedir3";
            }
            // Type 0 raises `isshun`, which drives the angle toward -90.
            isshun = true;
        }
        if (type == 1)
        {
            string str = "顺时针换牌";
            if (xueliuManager.Instance != null)
            {
                xueliuManager.Instance.AddHuTip(xueliuManager.Instance.ChatP0, str);
                xueliuManager.Instance.exchangeArrow.GetComponent<UISprite>().spriteName = "exchangedir2";
            }
            else if (xueliuMatchManager.Instance != null)
            {
                xueliuMatchManager.Instance.AddHuTip(xueliuMatchManager.Instance.ChatP0, str);
                xueliuMatchManager.Instance.exchangecardArrow.GetComponent<UISprite>().spriteName = "exchangedir2";
            }
            // Type 1 raises `isni`, which drives the angle toward +90.
            isni = true;
        }
        if (type == 2)
        {
            string str = "对家换牌";
            if (xueliuManager.Instance != null)
            {
                xueliuManager.Instance.AddHuTip(xueliuManager.Instance.ChatP0, str);
                xueliuManager.Instance.exchangeArrow.GetComponent<UISprite>().spriteName = "exchangedir1";
            }
            else if (xueliuMatchManager.Instance != null)
            {
                xueliuMatchManager.Instance.AddHuTip(xueliuMatchManager.Instance.ChatP0, str);
                xueliuMatchManager.Instance.exchangecardArrow.GetComponent<UISprite>().spriteName = "exchangedir1";
            }
            // Type 2 raises `isdui` for a half turn. Values other than 0, 1 or 2 start nothing.
            isdui = true;
        }
    }

    public void Load3Card(int player)
    {
        // Each seat's prefab is placed 350 units from the centre: seat 0 below, seat 2 above, seat
        // 3 at negative x, seat 1 at positive x. Any other seat number adds nothing.
        if (player == 0)//自己
        {
            GameObject Pre = Resources.Load("Prefabs/XueLiu/Cards/Change3Card/CurrentReplaceCards") as GameObject;
            Pre = NGUITools.AddChild(this.gameObject, Pre);
            Pre.transform.localPosition = new Vector3(0, -350, 0);
            return;
        }
        if (player == 2)//对家
        {
            GameObject Pre = Resources.Load("Prefabs/XueLiu/Cards/Change3Card/TopReplaceCards") as GameObject;
            Pre = NGUITools.AddChild(this.gameObject, Pre);
            Pre.transform.localPosition = new Vector3(0, 350, 0);
            return;
        }
        if (player == 3)
        {
            GameObject Pre = Resources.Load("Prefabs/XueLiu/Cards/Change3Card/RightReplaceCards") as GameObject;
            Pre = NGUITools.AddChild(this.gameObject, Pre);
            Pre.transform.localPosition = new Vector3(-350, 0, 0);
            return;
        }
        if (player == 1)
        {
            GameObject Pre = Resources.Load("Prefabs/XueLiu/Cards/Change3Card/LeftReplaceCards") as GameObject;
            Pre = NGUITools.AddChild(this.gameObject, Pre);
            Pre.transform.localPosition = new Vector3(350, 0, 0);
            return;
        }
    }
}
