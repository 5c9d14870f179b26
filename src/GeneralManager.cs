/*
 * Keeps the player's generals in one shared cache and tells every registered listener about each
 * change. Server answers come in through add, remove and updateGeneralCell, which change the list
 * or an item and then notify the listeners in the order they registered. A listener also receives
 * the whole list once, when it registers.
 */
using System.Collections.Generic;
using System.Linq;

namespace com.think.data.cache.general
{
    //缓存中的一个武将
    public class GeneralItem : IUpdateItem
    {
        public com.think.messages.GeneralResponse Response { get; set; }

        public UpdateItemType GetUpdateItemType()
        {
            return UpdateItemType.general;
        }
    }

    /// <summary>
    /// 玩家武将的缓存，有变化时通知每个监听者
    /// </summary>
    public class GeneralManager
    {
        public static readonly GeneralManager instance = new GeneralManager();

        private List<IUpdateItem> generals = new List<IUpdateItem>();
        private List<IUpdater> updaters = new List<IUpdater>();

        public void regist(IUpdater updater)
        {
            updaters.Add(updater);
            // Passes the manager's own list object, not a snapshot.
            updater.UpdateItemList(generals);
        }

        public void unregist(IUpdater updater)
        {
            updaters.Remove(updater);
        }

        //服务器返回新武将
        public void add(com.think.messages.GeneralResponse general)
        {
            GeneralItem item = new GeneralItem();
            item.Response = general;
            // Ids are not checked for duplicates; if two entries share an id, the lookups below
            // find only the first.
            generals.Add(item);
            notify(item, UpdateType.add);
        }

        //服务器返回删除武将
        public void remove(int generalId)
        {
            GeneralItem item = find(generalId);
            if (item != null)
            {
                generals.Remove(item);
                notify(item, UpdateType.remove);
            }
        }

        //武将换了阵位
        public void updateGeneralCell(int generalId, byte cell)
        {
            GeneralItem item = find(generalId);
            if (item != null)
            {
                item.Response.Cell = cell;
                notify(item, UpdateType.update);
            }
        }

        private GeneralItem find(int generalId)
        {
            // Returns null when no general has the id.
            return generals.Cast<GeneralItem>().FirstOrDefault(g => g.Response.General_id == generalId);
        }

        private void notify(IUpdateItem item, UpdateType type)
        {
            // Iterates over a snapshot, so a listener may register or unregister during a
            // callback.
            foreach (IUpdater updater in updaters.ToArray())
            {
                updater.UpdateItem(item, type);
            }
        }
    }
}
