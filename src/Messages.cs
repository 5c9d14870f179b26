/*
 * Data exchanged with the game server. GeneralResponse is the cached record of a general. The two
 * requests are protobuf contracts whose ProtoMember numbers are the field tags on the wire, so
 * those numbers must not change.
 */
using ProtoBuf;

namespace com.think.messages
{
    public class GeneralResponse
    {
        public int General_id { get; set; }
        public int General_instance_id { get; set; }
        public int General_type { get; set; }
        // 0-8 主阵，9-11 助阵，255 不在阵上
        public byte Cell { get; set; }
    }

    //武将暴气槽操作
    [ProtoContract]
    public class GeneralsOperationRequest
    {
        [ProtoMember(1)]
        public int General_id { get; set; }
        [ProtoMember(2)]
        public bool Has_ownership { get; set; }
    }

    //布阵
    [ProtoContract]
    public class PlayerEmbattleRequest
    {
        [ProtoMember(1)]
        public int General_id { get; set; }
        [ProtoMember(2)]
        public byte Cell { get; set; }
        [ProtoMember(3)]
        public int Type { get; set; }
    }
}
