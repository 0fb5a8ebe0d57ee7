/*
 * Shows a floating score change. `PlayAnimation` writes the signed amount in a win or lose font,
 * writes the hu kind or, if that is empty, `pao`, and starts an upward drift. `Start` schedules
 * `Hide` three seconds after the object starts; `Hide` destroys it and unloads unused assets.
 */
using UnityEngine;

public class XueLIuMoneyNumberAnim : MonoBehaviour 
{
    #region  组件变量和字段
    public UILabel mLabelMoney;
    public UILabel HuKindLabel;

    public UIFont winFont;
    public UIFont loseFont;

    private bool isAnim;
    private float time;
    private float speed = 120;
    #endregion
	
	#region  Awake Update 方法
	// Use this for initialization
	void Awake() 
	{
	}
	
	void Start() 
	{
        Invoke("Hide", 3);
	}

    void Update()
    {
        if (isAnim)
        {
            time += Time.deltaTime;
            if (time > 0)
            {
                // `time` is reset after each step, so each frame moves by deltaTime × `speed`,
                // giving 120 units per second.
                transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y + (time * speed), 0);
                time = 0;
            }
        }
    }
    #endregion

    #region 消息函数

    public void PlayAnimation(int money, string HuKind,string pao)
    {
        if(money < 0)
        {
            mLabelMoney.text = money.ToString();
        }
        else
        {
            // Zero shows "+0", and the font-selection branch below leaves the label's current font
            // unchanged.
            mLabelMoney.text = "+" + money;
        }

        if (HuKind != string.Empty)
        {
            HuKindLabel.text = HuKind;
        }
        else
        {
            HuKindLabel.text = pao;
        }

        if (money > 0)
        {
            mLabelMoney.bitmapFont = winFont;
        }
        else if (money < 0)
        {
            mLabelMoney.bitmapFont = loseFont;
        }

        isAnim = true;

    }

    private void Hide()
    {
        NGUITools.Destroy(this.gameObject);
        Resources.UnloadUnusedAssets();
    }

    #endregion
}
