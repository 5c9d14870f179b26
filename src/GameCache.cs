//全局缓存
public class GameCache
{
    //武将列表要选中的武将，0 表示没有
    public static int upgradeGeneralId = 0;
}
