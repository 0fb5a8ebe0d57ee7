/*
 * Holds game-wide mutable statics and utility routines. XueLiuGlobal keeps flags, counters, the
 * server type and layout sizes in public statics that any code can read or change; GameEnd reads
 * XueLiuServerType and HUBGManage reads the Hu tile sizes. xueliuLogic offers per-seat sprite name
 * tables indexed by tile value. It also has static helpers that copy int arrays to remove, add,
 * find or sort values, print a hand to the log, and count a hand's values in three ranges.
 */
using UnityEngine;


public class XueLiuGlobal
{
    /// <summary>
    /// Static fields live for the whole run and nothing in this class resets them, so values set in
    /// one round carry into the next unless callers reset them.
    /// </summary>
    public static bool OutCardContral = true;
    public static int NumberPengOrGang = 1;
    public static bool isGang = false;
    public static bool isPeng = false;
    public static int SplayerOperateNumber = 0;
    public static int DplayerOperateNumber = 0;
    public static int XplayerOperateNumber = 0;

    public static bool SPlayerPeng = false;
    public static bool SPlayerGang = false;
    public static bool DPlayerPeng = false;
    public static bool DPlayerGang = false;
    public static bool XPlayerPeng = false;
    public static bool XPlayerGang = false;

    /// <summary>
    /// Starts at -1; GameEnd treats 4 as the type that keeps the restart button in match mode.
    /// </summary>
    public static long XueLiuServerType = -1;

    public static int P0_Max_Hand_W = 190;                      //当前玩家手牌最大的宽度
    public static int P0_Max_Hand_H = 280;                      //当前玩家手牌最大的高度


    public static int P0_Del_Hand = 130;                         //当前玩家手上麻将间隔

    public static int P0_Del_Out_W = 77;                        //当前玩家打出麻将间隔宽
    public static int P0_Del_Out_H = 86;

    public static int P0_Del_Oper = 225;                        //当前玩家操作牌的间隔

    /// <summary>
    /// HUBGManage multiplies this by the child count for both seat 0 and seat 2 widths; e.g. 3
    /// children on seat 0 give 3*67+29 = 230.
    /// </summary>
    public static int P0_Del_Hu_W = 67;                         //当前玩家胡一个花色的麻将宽
    public static int P0_Del_Ting = 100;                         //玩家听牌提示
    public static int P02_Del_Paidun0 = 69;                     //对家的牌墩
    public static int P02_Del_Paidun1 = 25;

    public static int P13_Del_Hand = 40;                        //左右玩家手牌间隔横向

    public static int P13_Del_Out_W = 87;                           //左右玩家打出的麻将牌
    public static int P13_Del_Out_H = 65;

    public static int P13_Del_Oper = 200;                            //左右玩家操作过的麻将牌间隔

    /// <summary>
    /// HUBGManage uses this for the heights of seats 1 and 3, adding 37 and 30 respectively.
    /// </summary>
    public static int P13_Del_Hu_W = 57;                            //左右玩家胡一种花色的麻将间隔
    public static int P13_Del_Paidun0 = 50;                     //对家的牌墩
    public static int P13_Del_Paidun1 = 25;

    public static int P2_Del_Hand = 60;                         //对家手上麻将间隔

    public static int P2_Del_Out_W = 77;                            //对家打出的麻将宽     
    public static int P2_Del_Out_H = 86;

    public static int P2_Del_Oper = 230;                            //对家操作过的麻将牌间隔

    public static int P2_Del_Hu_W = 63;                             //对家胡一种花色的麻将间隔
    public static int P2_Del_Hu_H = 102;                            //对家胡一种花色的麻将间隔

    public static int BottomCard_w = 86;                                    //底牌的宽度
    public static int BottomCard_h = 126;                                   //底牌的高度

    public static int TingCard_w = 130;                              //听牌车

}


public class xueliuLogic : MonoBehaviour
{



    public static byte[] CardIndex = { 
                                            0x01,0x02,0x03,0x04,0x05,0x06,0x07,0x08,0x09,               //万子
                                            0x11,0x12,0x13,0x14,0x15,0x16,0x17,0x18,0x19,               //条
                                            0x21,0x22,0x23,0x24,0x25,0x26,0x27,0x28,0x29,               //筒
                                     };



    /// <summary>
    /// Indexed directly by tile value from OperateCardManager.Setinfo for seat 0. The four tables
    /// share one layout and length and differ only in the name prefix, so an index valid in one is
    /// valid in all.
    /// </summary>
    public static string[] AllNewSpriteName = { "0","card00","card01","card02"
                                                ,"card03","card04","card05"
                                                ,"card06","card07","card08"
                                                ,"10","11","12","13","14","15","16"
                                                ,"card09","card10","card11","card12"
                                                ,"card13","card14","card15","card16"
                                                ,"card17","26","27","28"
                                                ,"29","30","31","32"
                                                ,"card18","card19","card20"
                                                ,"card21","card22","card23","card24"
                                                ,"card25","card26"
                                              };

    public static string[] LeftUserSpriteName = { "0","card0_00","card0_01","card0_02"
                                                ,"card0_03","card0_04","card0_05"
                                                ,"card0_06","card0_07","card0_08"
                                                ,"10","11","12","13","14","15","16"
                                                ,"card0_09","card0_10","card0_11","card0_12"
                                                ,"card0_13","card0_14","card0_15","card0_16"
                                                ,"card0_17","26","27","28"
                                                ,"29","30","31","32"
                                                ,"card0_18","card0_19","card0_20"
                                                ,"card0_21","card0_22","card0_23","card0_24"
                                                ,"card0_25","card0_26"
                                              };


    public static string[] TopUserSpriteName = { "0","card1_00","card1_01","card1_02"
                                                ,"card1_03","card1_04","card1_05"
                                                ,"card1_06","card1_07","card1_08"
                                                ,"10","11","12","13","14","15","16"
                                                ,"card1_09","card1_10","card1_11","card1_12"
                                                ,"card1_13","card1_14","card1_15","card1_16"
                                                ,"card1_17","26","27","28"
                                                ,"29","30","31","32"
                                                ,"card1_18","card1_19","card1_20"
                                                ,"card1_21","card1_22","card1_23","card1_24"
                                                ,"card1_25","card1_26"
                                              };


    public static string[] RightUserSpriteName = { "0","card2_00","card2_01","card2_02"
                                                ,"card2_03","card2_04","card2_05"
                                                ,"card2_06","card2_07","card2_08"
                                                ,"10","11","12","13","14","15","16"
                                                ,"card2_09","card2_10","card2_11","card2_12"
                                                ,"card2_13","card2_14","card2_15","card2_16"
                                                ,"card2_17","26","27","28"
                                                ,"29","30","31","32"
                                                ,"card2_18","card2_19","card2_20"
                                                ,"card2_21","card2_22","card2_23","card2_24"
                                                ,"card2_25","card2_26"
                                              };


    /// <summary>
    /// 移除数组数据（列表方法)
    /// </summary>
    /// <param name="num"></param>
    /// <param name="arr"></param>
    /// <returns></returns>
    public static int[] DeleteArr(int[] num, int[] arr)
    {
        // Copies arr into a list and removes the first match of each value in num, so a value
        // repeated in num removes that many copies and a value not present is ignored. Returns a
        // new array, or null rather than an empty array when nothing remains; e.g. arr {1,1,2}
        // with num {1} gives {1,2}, and with num {1,1,2} gives null. The caller's array is not
        // changed; a null arr or num throws.
        System.Collections.Generic.List<int> mylist = new System.Collections.Generic.List<int>();
        foreach (int item in arr)
        {
            mylist.Add(item);
        }
        for (int i = 0; i < num.Length; i++)
        {
            mylist.Remove(num[i]);
        }
        if (mylist.Count == 0)
        {
            return null;
        }
        arr = new int[mylist.Count];
        for (int i = 0; i < mylist.Count; i++)
        {
            arr[i] = mylist[i];
        }
        return arr;
    }

    /// <summary>
    /// 移除一条数据
    /// </summary>
    /// <param name="num"></param>
    /// <param name="arr"></param>
    /// <returns></returns>
    public static int[] DeleteItem(int num, int[] arr)
    {
        // Works like DeleteArr for a single value: only the first match is removed, an absent
        // value returns an equal copy, and an emptied result returns null; e.g. {5} with 5 gives
        // null.
        System.Collections.Generic.List<int> mylist = new System.Collections.Generic.List<int>();
        foreach (int item in arr)
        {
            mylist.Add(item);
        }
        mylist.Remove(num);
        if (mylist.Count == 0)
        {
            return null;
        }
        arr = new int[mylist.Count];
        for (int i = 0; i < mylist.Count; i++)
        {
            arr[i] = mylist[i];
        }
        return arr;
    }
    /// <summary>
    /// 增加单个数据
    /// </summary>
    /// <param name="num"></param>
    /// <param name="arr"></param>
    /// <returns></returns>
    public static int[] AddItem(int num, int[] arr)
    {
        // Appends num to the end of a new array one longer than arr; unlike the delete helpers it
        // never returns null, but arr itself must not be null.
        System.Collections.Generic.List<int> mylist = new System.Collections.Generic.List<int>();
        foreach (int item in arr)
        {
            mylist.Add(item);
        }
        mylist.Add(num);
        arr = new int[mylist.Count];
        for (int i = 0; i < mylist.Count; i++)
        {
            arr[i] = mylist[i];
        }
        return arr;
    }

    /// <summary>
    /// 查询数字是否在给定数组
    /// </summary>
    /// <param name="number"></param>
    /// <param name="numbers"></param>
    /// <returns></returns>
    public static bool IsNumberInNumbers(int number, int[] numbers)
    {
        // A linear scan that returns at the first match; an empty array gives false and a null one
        // throws.
        for (int i = 0; i < numbers.Length; i++)
        {
            if (number == numbers[i])
            {
                return true;
            }
        }
        return false;
    }
    public static bool IsNumberInList(int number, System.Collections.Generic.List<int> numbers)
    {
        // The empty-list check returns the same false the loop would; a null list throws.
        if (numbers.Count == 0)
        {
            return false;
        }
        else
        {
            for (int i = 0; i < numbers.Count; i++)
            {
                if (number == numbers[i])
                {
                    return true;
                }
            }
            return false;
        }
    }
    /// <summary>
    /// 排序数据
    /// </summary>
    /// <param name="num"></param>
    /// <returns></returns>
    public static int[] SortCard(int[] num)
    {
        // Sorts a copy ascending by swapping whenever an earlier slot holds a larger value, using
        // O(n²) compares; the input is left unchanged. e.g. {3,1,2}: pass 0 swaps 3 and 1 to give
        // {1,3,2}, then pass 1 swaps 3 and 2 to give {1,2,3}.
        int[] sortArr = new int[num.Length];
        for (int i = 0; i < sortArr.Length; i++)
        {
            sortArr[i] = num[i];
        }
        for (int i = 0; i < sortArr.Length - 1; i++)
        {
            for (int j = i + 1; j < sortArr.Length; j++)
            {
                if (sortArr[i] > sortArr[j])
                {
                    int temp = sortArr[i];
                    sortArr[i] = sortArr[j];
                    sortArr[j] = temp;
                }
            }
        }
        return sortArr;
    }


    /// <summary>
    /// 显示卡牌
    /// </summary>
    /// <param name="title"></param>
    /// <param name="CardData"></param>
    public static void ShowCardData(string title, int[] CardData)
    {
        int[] newArr = SortCard(CardData);
        string data = string.Empty;
        for (int i = 0; i < newArr.Length; i++)
        {
            // Values up to 9 print as they are, 10 to 25 print minus 16, and larger values print
            // minus 32, each followed by its group label; e.g. 19 prints 3 with the second label
            // and 35 prints 3 with the third.
            if (newArr[i] <= 9)
            {
                data += newArr[i] + "万 ";
            }
            else if (newArr[i] > 9 && newArr[i] <= 25)
            {
                data += (newArr[i] - 16) + "条 ";
            }
            else
            {
                data += (newArr[i] - 32) + "筒 ";
            }
        }
        // Builds the text by repeated concatenation and writes one Debug.Log line with the title
        // in front.
        Debug.Log(title + ":" + data);
    }

    /// <summary>
    /// 判断是否玩花猪
    /// </summary>
    /// <param name="CardData"></param>
    /// <param name="Operate"></param>
    /// <returns></returns>
    public static bool IsHuaZhu(int[] CardData, int[] Operate)
    {
        // Counts values from both arrays in three ranges: up to 9, 33 and above, and everything
        // between. Here 10 to 32 all count as the middle range, unlike ShowCardData's split at 25.
        // Either array may be null and is then skipped. Returns true only when all three ranges
        // are present; e.g. hand {3,19} with operated {35} gives true, while {3,35} alone gives
        // false.
        int first = 0;              //第一种花色
        int second = 0;             //第二种花色
        int third = 0;              //第三种花色
        if (CardData != null)
        {

            //计算手牌
            for (int i = 0; i < CardData.Length; i++)
            {
                if (CardData[i] <= 9)
                {
                    first++;
                }
                else if (CardData[i] >= 33)
                {
                    second++;
                }
                else
                {
                    third++;
                }
            }

        }
        if (Operate != null)
        {

            //计算操作Operate
            for (int i = 0; i < Operate.Length; i++)
            {
                if (Operate[i] <= 9)
                {
                    first++;
                }
                else if (Operate[i] >= 33)
                {
                    second++;
                }
                else
                {
                    third++;
                }
            }
        }
        if (first > 0 && second > 0 && third > 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
