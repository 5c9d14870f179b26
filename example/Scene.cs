using com.think.data.cache.general;
using com.think.messages;
using UnityEngine;

/// <summary>
/// The engine's part: the objects of one scene, made as the engine would load them, and the input
/// as NGUI would send it.
/// </summary>
public class Scene
{
    public static readonly int[] heroes = { 103, 101, 102 };

    public GameObject root;
    public GeneralsListScript list;
    public MatrixViewScript matrix;
    public GeneralsOperationScript operation;

    // The list-item prefabs, blank but for the components that the scripts look up: one per hero
    // type, and the bag's.
    static Scene()
    {
        foreach (string type in new[] { "1", "2", "3", "" })
        {
            GameObject prefab = new GameObject("GeneralListItem" + type);
            prefab.AddComponent<GeneralListItemViewScript>();
            prefab.AddComponent<UICheckbox>().eventReceiver = prefab;
            Resources.Put(Param.GENERAL_LIST_ITEM_PREFAB + type, prefab);
        }
    }

    public Scene(int sceneId)
    {
        root = new GameObject("Scene");
        ComponentViewer view = root.AddComponent<ComponentViewer>();

        list = Child(root, "GeneralsList").AddComponent<GeneralsListScript>();
        list.ParentViewer = view;
        list.__sceneId = sceneId;
        list.grid = Child(list.gameObject, "Grid").AddComponent<UIGrid>();
        list.talkRoot = Child(list.gameObject, "Talk");
        list.labelTalk = Child(list.talkRoot, "Label").AddComponent<UILabel>();
        list.talkRoot.SetActive(false);

        // Cells 0 to 2 and 9 are open; cell 3 opens next.
        GameObject formation = Child(root, "Matrix");
        formation.SetActive(false);
        matrix = formation.AddComponent<MatrixViewScript>();
        matrix.labelTip = Child(formation, "Tip").AddComponent<UILabel>();
        matrix.matrix = new MatrixItemViewScript[12];
        for (int i = 0; i < 12; i++)
        {
            GameObject go = Child(formation, "Slot" + i);
            MatrixItemViewScript slot = go.AddComponent<MatrixItemViewScript>();
            UICheckbox c = go.AddComponent<UICheckbox>();
            c.functionName = "OnActivateMaxtrix";
            c.eventReceiver = go;
            c.radioButtonRoot = formation.transform;
            go.AddComponent<BoxCollider>();
            slot.spriteLock = Child(go, "Lock").AddComponent<UISprite>();
            slot.labelLock = Child(go, "LockLabel").AddComponent<UILabel>();
            slot.mCurProbLabel = Child(go, "Prob").AddComponent<UILabel>();
            slot.mBtnAdd = Child(go, "Add");
            slot.EventReceiver = root;
            slot.FunctionName = "OnActivateMatrix";
            matrix.matrix[i] = slot;
        }
        matrix.matrix[0].gameObject.AddComponent<FunctionNotify>().hint = Child(matrix.matrix[0].gameObject, "New");
        formation.SetActive(true);
        matrix.NextSite = 3;
        matrix.NextRequire = "10级开启";
        for (int i = 0; i < 12; i++)
        {
            matrix.matrix[i].IsLock = i > 2 && i != 9;
        }

        GameObject button = Child(root, "GeneralsOperation");
        operation = button.AddComponent<GeneralsOperationScript>();
        operation.objl = Child(button, "Attribute");
        GeneralsAttributeScript attribute = operation.objl.AddComponent<GeneralsAttributeScript>();
        attribute.Id = 101;
        attribute.HasOwnership = true;
    }

    // The generals as the server's answer would put them into the cache: off the formation.
    public static void FillCache()
    {
        foreach (int id in heroes)
        {
            GeneralManager.instance.add(new GeneralResponse { General_id = id, General_instance_id = id + 1000, General_type = 1 + id % 3, Cell = 255 });
        }
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.parent = parent.transform;
        return go;
    }

    // A click reaches an object only while its collider is on.
    public static void Click(GameObject go)
    {
        if (go.collider.enabled)
        {
            go.SendMessage("OnClick", null, SendMessageOptions.DontRequireReceiver);
        }
    }

    // Press, drag, the item left under what it is dropped on, OnDrop there, release.
    public static void Drop(GameObject item, GameObject target)
    {
        item.SendMessage("OnPress", true, SendMessageOptions.DontRequireReceiver);
        item.SendMessage("OnDrag", new Vector2(30f, 40f), SendMessageOptions.DontRequireReceiver);
        item.transform.parent = target.transform;
        target.SendMessage("OnDrop", item, SendMessageOptions.DontRequireReceiver);
        item.SendMessage("OnPress", false, SendMessageOptions.DontRequireReceiver);
    }
}
