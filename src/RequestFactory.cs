/*
 * Builds framed requests for the server. GetGeneralsOperation only builds the frame and hands it
 * back; GetPlayerEmbattleRequest also queues and sends it before returning.
 */
using com.think.io;
using com.think.messages;

//构造发给游戏服务器的请求
public class RequestFactory
{
    /// <summary>
    /// Command numbers, written into each frame right after its length.
    /// </summary>
    public const int GENERALS_OPERATION = 1301;
    public const int PLAYER_EMBATTLE = 1302;

    //武将暴气槽操作，由调用者发送
    public static void GetGeneralsOperation(out RequestWrapper rw, int generalId, bool hasOwnership)
    {
        rw = new RequestWrapper(GENERALS_OPERATION, new GeneralsOperationRequest { General_id = generalId, Has_ownership = hasOwnership });
    }

    //布阵请求，type：1 上阵，4 开启阵位，5 提升胜率；构造后直接发送
    public static RequestWrapper GetPlayerEmbattleRequest(int generalId, byte cell, int type)
    {
        RequestWrapper rw = new RequestWrapper(PLAYER_EMBATTLE, new PlayerEmbattleRequest { General_id = generalId, Cell = cell, Type = type });
        QueueCache.instance.sendRequest(rw);
        return rw;
    }
}
