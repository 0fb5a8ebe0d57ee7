/*
 * Plays `BG` through the sprites `FrameName`+`StartFrame`..`EndFrame`, one frame every `speed`
 * seconds, then destroys its object. `Setinfo` picks the peng (0) or gang (1) label sprite.
 */
using UnityEngine;


public class PengGangAnima : MonoBehaviour
{
    public GameObject Lable;
    public GameObject BG;
    public float speed;

    private float CurTime;

    public string FrameName;
    public int StartFrame;
    public int EndFrame;

    private int CurFrame;
    void Start()
    {
        CurFrame = StartFrame;
    }
    void Update()
    {
        CurTime += Time.deltaTime;
        // `idex` is the number of whole frame intervals elapsed. Only one frame advances per
        // `Update`, and the remainder is kept. For example, with `speed` 0.1 and 0.25 s
        // accumulated, `idex` is 2, 0.05 s remains and the frame advances by one.
        int idex=(int)(CurTime/speed);
        if (idex > 0)
        {
            if (CurFrame <= EndFrame && CurFrame>=StartFrame)
            {
                BG.GetComponent<UISprite>().spriteName = FrameName + CurFrame.ToString();
            }
            CurTime -= idex * speed;
            CurFrame++;
            if (CurFrame > EndFrame)
            {
                NGUITools.Destroy(gameObject);
            }
        }
    }
    public void Setinfo(int type)
    {
        if (type == 0)
        {
            Lable.GetComponent<UISprite>().spriteName="anima_peng";
        }
        if (type == 1)
        {
            Lable.GetComponent<UISprite>().spriteName="anima_gang";
        }
    }
}
