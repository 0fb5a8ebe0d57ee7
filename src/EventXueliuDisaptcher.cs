/*
 * Forwards parsed table messages to listeners through static delegates, one set per message type,
 * each carrying a typed value from CMDXueLiu rather than raw bytes. The class derives from
 * MonoBehaviour, but every member is static, so it works without being attached to any object.
 * Each message has a delegate type, a public static field, a raiser that calls the field, and
 * add/remove methods that use += and -=. Except for the table-user event, the raisers call the
 * field without a null check, so at least one listener must be subscribed before any message of
 * that type is raised.
 */
using UnityEngine;

public class EventXueliuDisaptcher : MonoBehaviour {
    #region 绑定

	public delegate void OnGameScene(byte[] onScene);
    public static OnGameScene GameSceneEvent;

    public static void GameSceneHandlerEvent(byte[] scene)
    {
        // Throws NullReferenceException if no listener has been added, because GameSceneEvent is
        // called directly.
        GameSceneEvent(scene);
    }

    public static void AddGameScene(OnGameScene func)
    {
        // Each add appends; the same method added twice runs twice per message.
        GameSceneEvent += func;
    }
    public static void RemoveGameScene(OnGameScene func)
    {
        // Removing the last listener returns the field to null, after which the raiser above
        // throws until something subscribes again.
        GameSceneEvent -= func;
    }




    /// <summary>
    /// Raised by QueDingPaiDun. Its add method starts lower-case (addPaiDunEvent), while its remove
    /// method starts upper-case.
    /// </summary>
    public delegate void QueDingPaiDunHandlerEvent(CMDXueLiu.CMD_S_QueDingPaiDun QueDingPaiDun);
    public static QueDingPaiDunHandlerEvent PaiDunEvent;

    public static void QueDingPaiDun(CMDXueLiu.CMD_S_QueDingPaiDun paidun)
    {
        PaiDunEvent(paidun);
    }
    
    
    
    public static void addPaiDunEvent(QueDingPaiDunHandlerEvent func)
    {
        PaiDunEvent += func;
    }

    public static void RemovePaiDunEvent(QueDingPaiDunHandlerEvent func)
    {
        PaiDunEvent -= func;
    }



    public delegate void BankerInfo(CMDXueLiu.CMD_S_Banker bankerInfo);
    public static BankerInfo BankerInfoEvent;

    /// <summary>
    /// The same unguarded call, so a missing banker-info listener makes this throw rather than
    /// skip.
    /// </summary>
    public static void BankerInfoHandlerEvent(CMDXueLiu.CMD_S_Banker bankerinfo)
    {
        BankerInfoEvent(bankerinfo);
    }

    public static void addBankerInfoHandlerEvent(BankerInfo func)
    {
        BankerInfoEvent += func;
    }

    public static void RemoveBankerInfoHandlerEvent(BankerInfo func)
    {
        BankerInfoEvent -= func;
    }



    
    /// <summary>
    /// Raised by HuanSanHandlerEvent. As with the others, a listener's exception propagates to the
    /// caller and stops the listeners after it.
    /// </summary>
    public delegate void HuanSanZhang(CMDXueLiu.CMD_S_HuanSanZhang HuanSanzhang);
    public static HuanSanZhang HuanSanEvent;

    public static void HuanSanHandlerEvent(CMDXueLiu.CMD_S_HuanSanZhang huansan)
    {
        HuanSanEvent(huansan);
    }

    public static void addHuanSanEvent(HuanSanZhang fun)
    {
        HuanSanEvent += fun;
    }

    public static void RemoveHuanSanEvent(HuanSanZhang fun)
    {
        HuanSanEvent -= fun;
    }
    public delegate void StartGame(CMDXueLiu.CMD_S_GameStart gamestart);
    public static StartGame StartGameEvent;

    public static void StartGameHandlerEvent(CMDXueLiu.CMD_S_GameStart startgame)
    {
        StartGameEvent(startgame);
    }
    public static void addStartGameEvent(StartGame func)
    {
        StartGameEvent += func;
    }

    public static void RemoveStartGame(StartGame func)
    {
        StartGameEvent -= func;
    }

    /// <summary>
    /// QueDingHuanJia listeners are separate from the HuanSanZhang ones above; subscribing to one
    /// does not hear the other.
    /// </summary>
    public delegate void QuedingHuanjia(CMDXueLiu.CMD_S_QueDingHuanJia quedinghaunjia);
    public static QuedingHuanjia QueDingHuanJiaEvent;

    public static void QueDingHuanJiaHandlerEvent(CMDXueLiu.CMD_S_QueDingHuanJia quedinghuanjia)
    {
        QueDingHuanJiaEvent(quedinghuanjia);
    }

    public static void addQueDingHuanJiaEvent(QuedingHuanjia func)
    {
        QueDingHuanJiaEvent += func;
    }
    
    public static void RemoveQueDingHuanJiaEvent(QuedingHuanjia func)
    {
        QueDingHuanJiaEvent -= func;
    }
    
	public delegate void ExchangeCard(CMDXueLiu.CMD_S_CardExchanger exchangecard);
    public static ExchangeCard exchangeCardEvent;

    public static void ExchangeCardHandlerEvent(CMDXueLiu.CMD_S_CardExchanger cardexchange)
    {
        exchangeCardEvent(cardexchange);
    }

    public static void addCardExchangeEvent(ExchangeCard func)
    {
        exchangeCardEvent += func;
    }

    public static void RemoveCardExchangeEvent(ExchangeCard func)
    {
        exchangeCardEvent -= func;
    }

	public delegate void ExchangeCardResult(CMDXueLiu.CMD_S_ExchangeCardResult exchangecardresult);
    public static ExchangeCardResult exchangeCardResultEvent;

    /// <summary>
    /// Overloads the ExchangeCardHandlerEvent name above. The compiler picks between the two by the
    /// argument's type, CMD_S_CardExchanger or CMD_S_ExchangeCardResult, so each message reaches
    /// only its own chain.
    /// </summary>
    public static void ExchangeCardHandlerEvent(CMDXueLiu.CMD_S_ExchangeCardResult cardexchangeresult)
    {
        exchangeCardResultEvent(cardexchangeresult);
    }

    public static void addCardExchangeResultEvent(ExchangeCardResult func)
    {
        exchangeCardResultEvent += func;
    }

    /// <summary>
    /// RemoveCardExchangeEvent is overloaded the same way: passing an ExchangeCardResult removes
    /// from the result chain, and passing an ExchangeCard removes from the exchange chain.
    /// </summary>
    public static void RemoveCardExchangeEvent(ExchangeCardResult func)
    {
        exchangeCardResultEvent -= func;
    }



	public delegate void OutCard(CMDXueLiu.CMD_S_OutCard OutData);
    public static OutCard OutDataEvent;

    /// <summary>
    /// Out-card and send-card below carry different value types and keep separate chains.
    /// </summary>
    public static void OutDataHandlerEvent(CMDXueLiu.CMD_S_OutCard outData)
    {
        OutDataEvent(outData);
    }
    
    public static void AddOutDataEvent(OutCard func)
    {
        OutDataEvent += func;
    }

    public static void RemoveOutDataEvent(OutCard func)
    {
        OutDataEvent -= func;
    }


	public delegate void SendData(CMDXueLiu.CMD_S_SendCard SendData);
    public static SendData SendDataEvent;

    public static void SendDataHandlerEvent(CMDXueLiu.CMD_S_SendCard senddata)
    {
        SendDataEvent(senddata);
    }

    public static void AddSendDataEvent(SendData func)
    {
        SendDataEvent += func;
    }
    public static void RemoveSendDataEvent(SendData func)
    {
        SendDataEvent -= func;
    }


	public delegate void OperateNotify(CMDXueLiu.CMD_S_OperateNotify operatenotufy);
    public static OperateNotify OperateNotifyEvent;

    /// <summary>
    /// Operate notify and operate result are independent chains; raising one never calls the
    /// other's listeners.
    /// </summary>
    public static void OperateNotifyHandlerEvent(CMDXueLiu.CMD_S_OperateNotify operatenotify)
    {
        OperateNotifyEvent(operatenotify);
    }

    public static void AddOperateNotifyEvent(OperateNotify func)
    {
        OperateNotifyEvent += func;
    }
    public static void RemoveOperateNotifyEvent(OperateNotify func)
    {
        OperateNotifyEvent -= func;
    }



	public delegate void OperateResult(CMDXueLiu.CMD_S_OperateResult OperateResult);
    public static OperateResult OperateResultEvent;

    public static void OperateResultHandlerEvent(CMDXueLiu.CMD_S_OperateResult operateResult)
    {
        OperateResultEvent(operateResult);
    }

    public static void AddOperateResultEvent(OperateResult func)
    {
        OperateResultEvent += func;
    }
    public static void RemoveOperateResultEvent(OperateResult func)
    {
        OperateResultEvent -= func;
    }

    public delegate void OperateHuCard(CMDXueLiu.CMD_S_NotifyUserHu NotifyUserHU);
    public static OperateHuCard OperateHuCardEvent;

    /// <summary>
    /// The raiser name OperateUserHu differs from its field OperateHuCardEvent and its add method
    /// AddOperateUserHUEvent, but all three refer to the same chain.
    /// </summary>
    public static void OperateUserHu(CMDXueLiu.CMD_S_NotifyUserHu NotifyUserhu)
    {
        OperateHuCardEvent(NotifyUserhu);
    }
    
    public static void AddOperateUserHUEvent(OperateHuCard func)
    {
        OperateHuCardEvent += func;
    }
    public static void RemoveOperateUserHUEvent(OperateHuCard func)
    {
        OperateHuCardEvent -= func;
    }




	public delegate void GameEnd(CMDXueLiu.CMD_S_GameEnd gameend);
    public static GameEnd GameEndEvent;

    public static void GameEndHandLerEvent(CMDXueLiu.CMD_S_GameEnd gameend)
    {
        GameEndEvent(gameend);
    }

    public static void AddGameEndHandlerEvent(GameEnd func)
    {
        GameEndEvent += func;
    }

    public static void RemoveGameEndHandlerEvent(GameEnd func)
    {
        GameEndEvent -= func;
    }
    //绑定

    public delegate void TableUser_Handler(CMD_GR_UserStatus status);
    /// <summary>
    /// The field is public, so assigning it with = replaces every listener instead of adding one.
    /// </summary>
    public static TableUser_Handler tableUser_Handler;

    public static void TableUser(CMD_GR_UserStatus status)
    {

        // This is the only raiser in this class with a null check, so a table-user status with no
        // listener is silently dropped.
        if (tableUser_Handler != null)
        {
            tableUser_Handler(status);
        }
    }

    public static void addTableUser_EventHandler(TableUser_Handler func)
    {

        tableUser_Handler += func;

    }

    public static void RemoveTableUser_EventHandler(TableUser_Handler func)
    {

        tableUser_Handler -= func;

    }
	
	//托管事件
    public delegate void User_Trustee(CMDXueLiu.CMD_S_Trustee Trustee);
    public static User_Trustee userTrusteeHandler;

    public static void Trustee_User(CMDXueLiu.CMD_S_Trustee trustee)
    {
	   // Unguarded again: a trustee message with no userTrusteeHandler subscribed throws
	   // NullReferenceException.
	   userTrusteeHandler(trustee);
    }

    public static void addUserTrustee(User_Trustee fun)
    {
        userTrusteeHandler += fun;
    }
    
    public static void RemoveUserTrustee(User_Trustee fun)
    {
         userTrusteeHandler-= fun;
    }

    #endregion
}
