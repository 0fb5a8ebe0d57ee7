/*
 * Shows one meld of identical tiles at a given position. Setinfo picks a sprite name for the tile
 * value from the table matching the seat in player, applies it to up to three sprites, and records
 * the value and type.
 */
using UnityEngine;
public class OperateCardManager : MonoBehaviour
{
    public UISprite carddata0;
    public UISprite carddata1;
    public UISprite carddata2;
    public int Index = 0;
    public int Type = 0;
    public int player = 0;
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    public void Setinfo(int carddata, int type, float x, float y)               //Type 1:杠   2： 碰
    {
        string sprName = string.Empty;
        // Seats 0 to 3 pick AllNewSpriteName, LeftUserSpriteName, TopUserSpriteName and
        // RightUserSpriteName; any other seat leaves the name empty. carddata must be a valid
        // index into the chosen table.
        if (player == 0)
        {
            sprName = xueliuLogic.AllNewSpriteName[carddata];
        }
        if (player == 1)
        {
            sprName = xueliuLogic.LeftUserSpriteName[carddata];
        }
        if (player == 2)
        {
            sprName = xueliuLogic.TopUserSpriteName[carddata];
        }
        if (player == 3)
        {
            sprName = xueliuLogic.RightUserSpriteName[carddata];
        }
        this.Index = carddata;
        this.Type = type;
        if (carddata0 != null)
        {
            carddata0.spriteName = sprName;
        }

        if (carddata1 != null)
        {
            carddata1.spriteName = sprName;
        }
        if (carddata2 != null)
        {
            carddata2.spriteName = sprName;
        }
        this.transform.localPosition = new Vector3(x, y, 0);

    }

}
