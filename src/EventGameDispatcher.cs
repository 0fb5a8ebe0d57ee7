/*
 * Routes game events between the code that raises them and the code that reacts, through static
 * multicast delegates, so no instance of the class is ever needed. Each event has the same four
 * parts: a delegate type, a public static field holding the subscriber chain, an invoker that
 * calls the chain only when it is non-null, and add/remove methods that use += and -=. A
 * subscriber is reached only if it was added before the invoker runs. A subscriber that is never
 * removed stays reachable from its static field for the life of the program. Only EventGameEnd
 * does any work beyond forwarding.
 */
using UnityEngine;

//事件管理者
class EventGameDispatcher
{
    #region 绑定
    /// <summary>
    /// Parameterless signature, so any method subscribed to this event must take no arguments and
    /// return void.
    /// </summary>
    public delegate void GameCancelHuEventHandler();

    /// <summary>
    /// The field is public, so code can also assign it with =, which drops every other subscriber.
    /// It is null until the first add and null again after the last remove.
    /// </summary>
    public static GameCancelHuEventHandler gameCancelHuEventHandler;

    public static void EventGameCancelHu()
    {
        // The guard makes raising the event with no subscribers a no-op. With several subscribers
        // they run in the order they were added, and an exception from one stops the ones after
        // it.
        if (gameCancelHuEventHandler != null)
        {
            gameCancelHuEventHandler();
        }
    }

    public static void addGameCancelHuEventHandler(GameCancelHuEventHandler func)
    {
        // Appends to the chain; adding the same method twice makes it run twice each time the
        // event is raised.
        gameCancelHuEventHandler += func;
    }

    public static void removeGameCancelHuEventHandler(GameCancelHuEventHandler func)
    {
        // Removes the last matching entry. Removing a method that was never added leaves the chain
        // unchanged, and removing the only one sets the field back to null.
        gameCancelHuEventHandler -= func;
    }

    /// <summary>
    /// The int is handed unchanged to each subscriber; no range is checked here.
    /// </summary>
    public delegate void GameUserRightClickOutCardEventHandler(int value);
    public static GameUserRightClickOutCardEventHandler gameUserRightClickOutCardEventHandler;

    public static void EventGameUserRightClickOutCard(int value)
    {
        if (gameUserRightClickOutCardEventHandler != null)
        {
            gameUserRightClickOutCardEventHandler(value);
        }
    }

    public static void addGameUserRightClickOutCardEventHandler(GameUserRightClickOutCardEventHandler func)
    {
        gameUserRightClickOutCardEventHandler += func;
    }

    public static void removeGameUserRightClickOutCardEventHandler(GameUserRightClickOutCardEventHandler func)
    {
        gameUserRightClickOutCardEventHandler -= func;
    }

    /// <summary>
    /// The card object is forwarded as given, including null, so subscribers must do their own
    /// checks.
    /// </summary>
    public delegate void GameSelectCardEventHandler(GameObject card);
    public static GameSelectCardEventHandler gameSelectCardEventHandler;

    public static void EventGameSelectCard(GameObject card)
    {
        if (gameSelectCardEventHandler != null)
        {
            gameSelectCardEventHandler(card);

        }
    }

    public static void addGameSelectCardEventHandler(GameSelectCardEventHandler func)
    {
        gameSelectCardEventHandler += func;
    }

    public static void removeGameSelectCardEventHandler(GameSelectCardEventHandler func)
    {
        gameSelectCardEventHandler -= func;
    }

    /// <summary>
    /// Raised through EventGameEnter, whose name differs from the delegate's, so search for both
    /// names when tracing this event.
    /// </summary>
    public delegate void GameEnterGameEventHandler();

    public static GameEnterGameEventHandler gameEnterGameEventHandler;

    public static void EventGameEnter()
    {
        if (gameEnterGameEventHandler != null)
        {
            gameEnterGameEventHandler();

        }
    }

    public static void addGameEnterGameEventHandler(GameEnterGameEventHandler func)
    {
        gameEnterGameEventHandler += func;
    }

    public static void removeGameEnterGameEventHandler(GameEnterGameEventHandler func)
    {
        gameEnterGameEventHandler -= func;
    }

    /// <summary>
    /// Same null-guarded pattern, but the change-table chain is independent of every other event's
    /// chain, so subscribing here does not hear enter or return.
    /// </summary>
    public delegate void GameChangeTableEventHandler();
    public static GameChangeTableEventHandler gameChangeTableEventHandler;

    public static void EventGameChangeTable()
    {
        if (gameChangeTableEventHandler != null)
        {
            gameChangeTableEventHandler();

        }
    }

    public static void addGameChangeTableEventHandler(GameChangeTableEventHandler func)
    {
        gameChangeTableEventHandler += func;
    }

    public static void removeGameChangeTableEventHandler(GameChangeTableEventHandler func)
    {
        gameChangeTableEventHandler -= func;
    }

    /// <summary>
    /// Return, exit and ready below follow the identical parameterless pattern and differ only in
    /// which field they read.
    /// </summary>
    public delegate void GameReturnEventHandler();
    public static GameReturnEventHandler gameReturnEventHandler;

    public static void EventGameReturn()
    {
        if (gameReturnEventHandler != null)
        {
            gameReturnEventHandler();
        }
    }

    public static void addGameReturnEventHandler(GameReturnEventHandler func)
    {
        gameReturnEventHandler += func;
    }

    public static void removeGameReturnEventHandler(GameReturnEventHandler func)
    {
        gameReturnEventHandler -= func;
    }

    public delegate void GameExitEventHandler();
    public static GameExitEventHandler gameExitEventHandler;

    public static void EventGameExit()
    {
        if (gameExitEventHandler != null)
        {
            // Delegate chains are immutable, so a subscriber that removes itself or others during
            // a raise does not change which subscribers that raise reaches.
            gameExitEventHandler();
        }
    }

    public static void addGameExitEventHandler(GameExitEventHandler func)
    {
        gameExitEventHandler += func;
    }

    public static void removeGameExitEventHandler(GameExitEventHandler func)
    {
        gameExitEventHandler -= func;
    }

    /// <summary>
    /// Ready is the last of the parameterless events; every event after it carries arguments.
    /// </summary>
    public delegate void GameReadyEventHandler();
    public static GameReadyEventHandler gameReadyEventHandler;

    public static void EventGameReady()
    {
        if (gameReadyEventHandler != null)
        {
            gameReadyEventHandler();
        }
    }

    public static void addGameReadyEventHandler(GameReadyEventHandler func)
    {
        gameReadyEventHandler += func;
    }

    public static void removeGameReadyEventHandler(GameReadyEventHandler func)
    {
        gameReadyEventHandler -= func;
    }

    /// <summary>
    /// This invoker breaks the naming pattern: it is DragDropCardEndEvent rather than EventGame...,
    /// and its arguments reach subscribers in the same src, dst order.
    /// </summary>
    public delegate void DragDropCardEndEventHandler(GameObject src, GameObject dst);
    public static DragDropCardEndEventHandler dragDropCardEndEventHandler;

    public static void DragDropCardEndEvent(GameObject src,GameObject dst)
    {
        if (dragDropCardEndEventHandler != null)
        {
            dragDropCardEndEventHandler(src,dst);
        }
    }

    public static void addDragDropCardEndEventHandler(DragDropCardEndEventHandler func)
    {
        dragDropCardEndEventHandler += func;
    }

    public static void removeDragDropCardEndEventHandler(DragDropCardEndEventHandler func)
    {
        dragDropCardEndEventHandler -= func;
    }

    /// <summary>
    /// The Evnet spelling is part of the delegate, field and method names, so callers must use it
    /// exactly as written.
    /// </summary>
    public delegate void GameCangOverEvnetHandler(int opCode,int opCard);
    public static GameCangOverEvnetHandler gameCangOverEvnetHandler;

    public static void EventGameCangOver(int opCode, int opCard)
    {
        if (gameCangOverEvnetHandler != null)
        {
            gameCangOverEvnetHandler(opCode, opCard);
        }
    }

    public static void addGameCangOverEvnetHandler(GameCangOverEvnetHandler func)
    {
        gameCangOverEvnetHandler += func;
    }

    public static void removeGameCangOverEvnetHandler(GameCangOverEvnetHandler func)
    {
        gameCangOverEvnetHandler -= func;
    }

    /// <summary>
    /// This has the same (opCode, opCard) shape as the Cang-over event but is a separate delegate
    /// type. An instance of one cannot be added to the other's chain, though a single method can be
    /// subscribed to both.
    /// </summary>
    public delegate void GameOperateOverEventHandler(int opCode, int opCard);
    public static GameOperateOverEventHandler gameOperateOverEventHandler;

    public static void EventGameOperateOver(int opCode, int opCard)
    {
        if (gameOperateOverEventHandler != null)
        {
            gameOperateOverEventHandler(opCode, opCard);
        }
    }

    public static void addGameOperateOverEventHandler(GameOperateOverEventHandler func)
    {
        gameOperateOverEventHandler += func;
    }

    public static void removeGameOperateOverEventHandler(GameOperateOverEventHandler func)
    {
        gameOperateOverEventHandler -= func;
    }

    /// <summary>
    /// From here down the events carry raw byte arrays. The invoker passes the same array reference
    /// to every subscriber, so a subscriber that changes the contents changes what later
    /// subscribers read.
    /// </summary>
    public delegate void GameTuoGuanEventHandler(byte[] data);
    public static GameTuoGuanEventHandler gameTuoGuanEventHandler;

    public static void EventGameTuoGuan(byte[] data)
    {
        if (gameTuoGuanEventHandler != null)
        {
            gameTuoGuanEventHandler(data);
        }
    }

    public static void addGameTuoGuanEventHandler(GameTuoGuanEventHandler func)
    {
        gameTuoGuanEventHandler += func;
    }

    public static void removeGameTuoGuanEventHandler(GameTuoGuanEventHandler func)
    {
        gameTuoGuanEventHandler -= func;
    }

    public delegate void GameEndScoreEventHandler(byte[] data);
    public static GameEndScoreEventHandler gameEndScoreEventHandler;

    public static void EventGameEndScore(byte[] data)
    {
        if (gameEndScoreEventHandler != null)
        {
            gameEndScoreEventHandler(data);
        }
    }

    /// <summary>
    /// As with every add method here, passing null is allowed and leaves the chain as it was.
    /// </summary>
    public static void addGameEndScoreEventHandler(GameEndScoreEventHandler func)
    {
        gameEndScoreEventHandler += func;
    }

    public static void removeGameEndScoreEventHandler(GameEndScoreEventHandler func)
    {
        gameEndScoreEventHandler -= func;
    }


    /// <summary>
    /// Parsing the bytes is left to subscribers; nothing here checks the array's length or whether
    /// it is null.
    /// </summary>
    public delegate void GameTableCardEventHandler(byte[] data);
    public static GameTableCardEventHandler gameTableCardEventHandler;

    public static void EventGameTableCard(byte[] data)
    {
        if (gameTableCardEventHandler != null)
        {
            gameTableCardEventHandler(data);
        }
    }

    public static void addGameTableCardEventHandler(GameTableCardEventHandler func)
    {
        gameTableCardEventHandler += func;
    }

    public static void removeGameTableCardEventHandler(GameTableCardEventHandler func)
    {
        gameTableCardEventHandler -= func;
    }

    public delegate void GameEndEventHandler(byte[] data);
    public static GameEndEventHandler gameEndEventHandler;

    public static void EventGameEnd(byte[] data)
    {
        // This runs before the null check, so Global.MatchMsg is overwritten on every call, even
        // when nobody is subscribed.
        Global.MatchMsg = "其他玩家游戏还在进行，请稍等";

        if (gameEndEventHandler != null)
        {
            gameEndEventHandler(data);
        }
    }

    public static void addGameEndEventHandler(GameEndEventHandler func)
    {
        gameEndEventHandler += func;
    }

    public static void removeGameEndEventHandler(GameEndEventHandler func)
    {
        gameEndEventHandler -= func;
    }

    /// <summary>
    /// Operate result and operate notify are two separate chains; a subscriber to one is not called
    /// when the other is raised.
    /// </summary>
    public delegate void GameOperateResultEventHandler(byte[] data);
    public static GameOperateResultEventHandler gameOperateResultEventHandler;

    public static void EventGameOperateResult(byte[] data)
    {
        if (gameOperateResultEventHandler != null)
        {
            gameOperateResultEventHandler(data);
        }
    }

    public static void addGameOperateResultEventHandler(GameOperateResultEventHandler func)
    {
        gameOperateResultEventHandler += func;
    }

    public static void removeGameOperateResultEventHandler(GameOperateResultEventHandler func)
    {
        gameOperateResultEventHandler -= func;
    }

    public delegate void GameOperateNotifyEventHandler(byte[] data);
    public static GameOperateNotifyEventHandler gameOperateNotifyEventHandler;

    public static void EventGameOperateNotify(byte[] data)
    {
        if (gameOperateNotifyEventHandler != null)
        {
            gameOperateNotifyEventHandler(data);
        }
    }

    public static void addGameOperateNotifyEventHandler(GameOperateNotifyEventHandler func)
    {
        gameOperateNotifyEventHandler += func;
    }

    public static void removeGameOperateNotifyEventHandler(GameOperateNotifyEventHandler func)
    {
        gameOperateNotifyEventHandler -= func;
    }
    
    /// <summary>
    /// The out-card and send-card chains are likewise separate, despite their identical byte-array
    /// signatures.
    /// </summary>
    public delegate void GameOutCardEventHandler(byte[] data);
    public static GameOutCardEventHandler gameOutCardEventHandler;

    public static void EventGameOutCard(byte[] data)
    {
        if (gameOutCardEventHandler != null)
        {
            gameOutCardEventHandler(data);
        }
    }

    public static void addGameOutCardEventHandler(GameOutCardEventHandler func)
    {
        gameOutCardEventHandler += func;
    }

    public static void removeGameOutCardEventHandler(GameOutCardEventHandler func)
    {
        gameOutCardEventHandler -= func;
    }

    public delegate void GameSendCardEventHandler(byte[] data);
    public static GameSendCardEventHandler gameSendCardEventHandler;

    public static void EventGameSendCard(byte[] data)
    {
        if (gameSendCardEventHandler != null)
        {
            gameSendCardEventHandler(data);
        }
    }

    public static void addGameSendCardEventHandler(GameSendCardEventHandler func)
    {
        gameSendCardEventHandler += func;
    }

    public static void removeGameSendCardEventHandler(GameSendCardEventHandler func)
    {
        gameSendCardEventHandler -= func;
    }
    
    /// <summary>
    /// The three Cang byte-array events below (info, send card, result) each keep their own chain,
    /// distinct from the int-based Cang-over event above.
    /// </summary>
    public delegate void GameCangInfoEventHandler(byte[] data);
    public static GameCangInfoEventHandler gameCangInfoEventHandler;

    public static void EventGameCangInfo(byte[] data)
    {
        if (gameCangInfoEventHandler != null)
        {
            gameCangInfoEventHandler(data);
        }
    }

    public static void addGameCangInfoEventHandler(GameCangInfoEventHandler func)
    {
        gameCangInfoEventHandler += func;
    }

    public static void removeGameCangInfoEventHandler(GameCangInfoEventHandler func)
    {
        gameCangInfoEventHandler -= func;
    }

    public delegate void GameSendCangCardEventHandler(byte[] data);
    public static GameSendCangCardEventHandler gameSendCangCardEventHandler;

    public static void EventGameSendCangCard(byte[] data)
    {
        if (gameSendCangCardEventHandler != null)
        {
            gameSendCangCardEventHandler(data);
        }
    }

    public static void addGameSendCangCardEventHandler(GameSendCangCardEventHandler func)
    {
        gameSendCangCardEventHandler += func;
    }

    public static void removeGameSendCangCardEventHandler(GameSendCangCardEventHandler func)
    {
        gameSendCangCardEventHandler -= func;
    }

    /// <summary>
    /// Nothing in this class enforces any order among the Cang info, send-card and result events;
    /// each is raised whenever its invoker is called.
    /// </summary>
    public delegate void GameCangResultEventHandler(byte[] data);
    public static GameCangResultEventHandler gameCangResultEventHandler;

    public static void EventGameCangResult(byte[] data)
    {
        if (gameCangResultEventHandler != null)
        {
            gameCangResultEventHandler(data);
        }
    }

    public static void addGameCangResultEventHandler(GameCangResultEventHandler func)
    {
        gameCangResultEventHandler += func;
    }

    public static void removeGameCangResultEventHandler(GameCangResultEventHandler func)
    {
        gameCangResultEventHandler -= func;
    }

    public delegate void GameStartPlayEventHandler(byte[] data);
    /// <summary>
    /// The field is named ...Callback rather than ...Handler, while its add and remove methods keep
    /// the Handler naming. Direct access to the field must use this name.
    /// </summary>
    public static GameStartPlayEventHandler gameStartPlayEventCallback;

    public static void EventGameStartPlay(byte[] data)
    {
        if (gameStartPlayEventCallback != null)
        {
            gameStartPlayEventCallback(data);
        }
    }

    public static void addGameStartPlayEventHandler(GameStartPlayEventHandler func)
    {
        gameStartPlayEventCallback += func;
    }

    public static void removeGameStartPlayEventHandler(GameStartPlayEventHandler func)
    {
        gameStartPlayEventCallback -= func;
    }

    public delegate void GameStartCangEventHandler(byte[] data);
    /// <summary>
    /// Uses the same Callback field naming as the start-play event; raising it does not touch the
    /// start-play chain.
    /// </summary>
    public static GameStartCangEventHandler gameStartCangEventCallback;

    public static void EventGameStartCang(byte[] data)
    {
        if (gameStartCangEventCallback != null)
        {
            gameStartCangEventCallback(data);
        }
    }

    public static void addGameStartCangEventHandler(GameStartCangEventHandler func)
    {
        gameStartCangEventCallback += func;
    }

    public static void removeGameStartCangEventHandler(GameStartCangEventHandler func)
    {
        gameStartCangEventCallback -= func;
    }
    #endregion
}
