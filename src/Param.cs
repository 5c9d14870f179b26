/// <summary>
/// Holds the resource path prefix for the general list-item prefabs.
/// </summary>
public class Param
{
    //武将列表项prefab的路径前缀，加上武将类型就是该类型的prefab；背包用前缀本身
    public const string GENERAL_LIST_ITEM_PREFAB = "Prefabs/GeneralListItem_";
}
