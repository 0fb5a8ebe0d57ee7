/*
 * Shows one card as two NGUI sprites, `up` and `down`, that always get the same sprite name and
 * depth. Setting `Value` picks the card atlas from `Global.playerCardPatternType` and gets the
 * index, color and sprite name from `GameLogicHuapai`. It applies the sprite name to both sprites
 * and keeps a readable summary in `data`. `CardAniType` has to be set before Unity calls `Start`,
 * because `Start` reads it only once to pick the entry tween.
 */
using UnityEngine;

public class Card : MonoBehaviour
{
    #region 牌的类型枚举
    /// <summary>
    /// 牌的类型枚举
    /// </summary>
    public enum AniType
    {
        OutCard = 1
    }

    #endregion

    public GameObject up;
    public GameObject down;
    public string data;

    private int _index;
    private int _color;
    private string _spriteName;

    #region 牌值
    /// <summary>
    /// 牌的值
    /// </summary>
    private int _value;

    /// <summary>
    /// 牌的值
    /// </summary>
    public int Value
    {
        get { return _value; }
        set
        {
            // Any pattern other than Salix falls through to the Normal atlas. The atlas is
            // assigned before the sprite name so that the name is looked up in the new atlas.
            switch (Global.playerCardPatternType)
            {
                case CardPatternType.Normal:
                default:
                    {
                        UIAtlas atlas =(UIAtlas)Resources.Load("Prefabs/Atlas/SDR_N_Card", typeof(UIAtlas));
                        up.GetComponent<UISprite>().atlas = atlas;
                        // `down` gets the new atlas only when it exists and is active; an inactive
                        // `down` keeps its previous atlas.
                        if (down != null && down.activeSelf)
                        {
                            down.GetComponent<UISprite>().atlas = atlas;
                        }    
                        break;                        
                    }
                case CardPatternType.Salix:
                    {
                        UIAtlas atlas = (UIAtlas)Resources.Load("Prefabs/Atlas/SDR_S_Card", typeof(UIAtlas));
                        up.GetComponent<UISprite>().atlas = atlas;
                        if (down != null && down.activeSelf)
                        {
                            down.GetComponent<UISprite>().atlas = atlas;
                        }
                        break;
                    }                    
            }
            _value = value;
           
            _index = GameLogicHuapai.SwitchToCardIndex(value);
            _color = GameLogicHuapai.GetCardColor(value);
            _spriteName = GameLogicHuapai.GetCardSpriteName(value);
			up.GetComponent<UISprite>().spriteName = _spriteName;
			down.GetComponent<UISprite>().spriteName = _spriteName;
            // Debug summary, e.g. "value:5,index:…,color:…,spriteName:…", rebuilt on every
            // assignment.
            data = "value:" + _value + ",index:" + _index + ",color:" + _color + ",spriteName:" + _spriteName;
            
        }
    }
    #endregion

    #region 牌的深度
    /// <summary>
    /// 牌的位置深度
    /// </summary>
    private int _depth;

    /// <summary>
    /// 牌的位置深度
    /// </summary>
    public int Depth
    {
        get { return _depth; }
        set 
        { 
            _depth = value;
            // Both faces share one depth so they draw at the same layer.
            up.GetComponent<UISprite>().depth = value;
            down.GetComponent<UISprite>().depth = value;
        }
    }

    #endregion
    #region 牌属性和动画属性
    /// <summary>
    /// 牌的执行动画类型
    /// </summary>
    private Card.AniType cardAniType;

    /// <summary>
    /// 牌的执行动画类型
    /// </summary>
    public Card.AniType CardAniType
    {
        get { return cardAniType; }
        set { cardAniType = value; }
    }

    #endregion

    void Start()
    {
        switch (cardAniType)
        {
            // 810 degrees is two full turns plus 90, reached over 2 s, while the scale settles to
            // 1 within the first second.
            case AniType.OutCard:
                iTween.RotateTo(this.gameObject, iTween.Hash("z", 810f, "time", 2f));
                iTween.ScaleTo(this.gameObject, iTween.Hash("x", 1f, "y", 1f, "time", 1f));
                break;
        }        
    }

    void Update()
    {
       
    }

    private void OnSelfClick(GameObject go)
    {
        // Logs world and local rotation for inspecting the tween result.
        Log.Debug("transform.rotation:" + transform.rotation);
        Log.Debug("transform.localRotation:" + transform.localRotation);
    }
}
