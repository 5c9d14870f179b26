/*
 * Caches prefabs by path so that each path reaches Resources.Load only once. A path that loads
 * nothing is cached as null and is not tried again.
 */
using System.Collections.Generic;
using UnityEngine;

namespace com.think.data.prefab
{
    //prefab只从Resources加载一次
    public class PrefabComponentManager
    {
        public static readonly PrefabComponentManager instance = new PrefabComponentManager();

        private Dictionary<string, Object> prefabs = new Dictionary<string, Object>();

        public Object GetPrefabComponent(string path)
        {
            Object prefab;
            if (!prefabs.TryGetValue(path, out prefab))
            {
                prefab = Resources.Load(path);
                prefabs[path] = prefab;
            }
            return prefab;
        }
    }
}
