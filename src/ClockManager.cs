/*
 * Shows the four seat wind labels relative to the local chair and blinks the light of the seat
 * whose turn timer runs. StartTimer marks one seat active and clears the rest, and StopTimer
 * clears one seat. Update flips the active seat's light on each elapsed half-second tick and
 * forces the others off.
 */
using UnityEngine;

public class ClockManager : MonoBehaviour {
    public GameObject Clock;
    public GameObject Light0;
    public GameObject Light1;
    public GameObject Light2;
    public GameObject Light3;
    /// <summary>
    /// The row is the local chair and the column is the label slot. Example: meChairID 2 gives Sit0
    /// "南", Sit1 "西", Sit2 "北" and Sit3 "东". A chair ID outside 0 to 3 throws in Start.
    /// </summary>
    public static string[,] SitMap = new string[,]{{"北","东","南","西"},{"东","南","西","北"},{"南","西","北","东"},{"西","北","东","南"}};

    float FrameTime = 0f;
    float speed = 0.5f;//秒
    public UILabel Sit0;
    public UILabel Sit1;
    public UILabel Sit2;
    public UILabel Sit3;
	bool IsShowLight = false;

    bool[] player;
	// Use this for initialization
	void Start () {
        //初始化座位
        player = new bool[4];
        player[0] = false;
        player[1] = false;
        player[2] = false;
        player[3] = false;
       int MyIndex = DataManager.Instance.GameData.meChairID;
       if(Sit0!=null)
         {
                 Sit0.text = SitMap[MyIndex,0];
        }
        if(Sit1!=null)
        {
                   Sit1.text = SitMap[MyIndex, 1];
        }
        if(Sit2!=null)
        {
                  Sit2.text = SitMap[MyIndex, 2];
        }
        if(Sit3!=null)
        {
                  Sit3.text = SitMap[MyIndex, 3];
        }
		
	}

    /// <summary>
    /// 开始显示灯
    /// </summary>
    /// <param name="playe"></param>
	public void StartTimer(int playe){
        // Every seat except playe is switched off, so at most one light blinks. A playe outside 0
        // to 3 throws on the assignment below.
        if (playe != 0)
            player[0] = false;
        if (playe != 1)
            player[1] = false;
        if (playe != 2)
            player[2] = false;
        if (playe != 3)
            player[3] = false;
        player[playe] = true;
	}

    public void StopTimer(int playe)
    {
        player[playe] = false;
    }
	// Update is called once per frame
	void Update () {
        FrameTime += Time.deltaTime;
        // Number of whole 0.5-second periods elapsed. Example: FrameTime 1.2 gives i = 2; the
        // lights still flip only once, and 1.2 - 2 * 0.5 carries 0.2 into the next frame.
        int i = (int)(FrameTime / speed);
        if (i > 0)
        {
            if (player[0])
            {
                Light0.SetActive(!Light0.activeSelf);
            }
            else
            {
                Light0.SetActive(false);
            }

            if (player[1])
            {
                Light1.SetActive(!Light1.activeSelf);
            }
            else
            {
                Light1.SetActive(false);
            }

            if (player[2])
            {
                Light2.SetActive(!Light2.activeSelf);
            }
            else
            {
                Light2.SetActive(false);
            }

            if (player[3])
            {
                Light3.SetActive(!Light3.activeSelf);
            }
            else
            {
                Light3.SetActive(false);
            }
            FrameTime = FrameTime - (i * speed);
        }
	}
}
