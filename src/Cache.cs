/*
 * Contract between a cache and its listeners: each item reports its kind, and a listener receives
 * single changes as add, update or remove, or a whole list.
 */
using System.Collections.Generic;

namespace com.think.data.cache
{
    public enum UpdateType
    {
        add,
        update,
        remove
    }

    public enum UpdateItemType
    {
        general
    }

    //缓存中的一项
    public interface IUpdateItem
    {
        UpdateItemType GetUpdateItemType();
    }

    //监听缓存的变化
    public interface IUpdater
    {
        void UpdateItem(IUpdateItem item, UpdateType type);
        void UpdateItemList(List<IUpdateItem> items);
    }
}
