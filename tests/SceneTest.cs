/*
 * Builds each test's scene: a loopback listener whose port goes in GAME_SERVER_PORT, the cache
 * filled with heroes, scene 60001 with a Recorder on its root, and one frame run. Requests reads
 * what reached the listener; Dispose removes the scene and the heroes.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using com.think.data.cache.general;
using com.think.messages;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Records what the scripts tell the scene's parent view.
public class Recorder : MonoBehaviour
{
    /// <summary>
    /// One entry per message, the handler's name followed by the general id or cell it carried.
    /// </summary>
    public List<string> got = new List<string>();

    void UpdateGeneralList() { got.Add("UpdateGeneralList"); }
    void UpdateGeneral(GeneralItem gi) { got.Add("UpdateGeneral " + gi.Response.General_id); }
    void OnDeleteGeneral(GeneralResponse r) { got.Add("OnDeleteGeneral " + r.General_id); }
    void SetGeneralToList(GeneralListItemViewScript i) { got.Add("SetGeneralToList " + i.Response.General_id); }
    void OnActivateGeneral(GeneralListItemViewScript i) { got.Add("OnActivateGeneral " + i.Response.General_id); }
    void OnActivateMatrix(MatrixItemViewScript s) { got.Add("OnActivateMatrix " + s.Cell); }
}

// The example's scene over a cache of heroes 101 to 103, with a listener in the game server's place.
public class SceneTest : IDisposable
{
    protected Scene scene;
    protected Recorder parent;
    protected MatrixItemViewScript[] slots;
    /// <summary>
    /// Port 0 lets the system pick a free port, read back from LocalEndpoint.
    /// </summary>
    protected TcpListener server = new TcpListener(IPAddress.Loopback, 0);

    public SceneTest()
    {
        server.Start();
        // Set before the scene is built, and shared by the whole process, like the static cache,
        // which is why the tests run one at a time.
        Environment.SetEnvironmentVariable("GAME_SERVER_PORT", ((IPEndPoint)server.LocalEndpoint).Port.ToString());
        GameCache.upgradeGeneralId = 0;
        Scene.FillCache();
        Load(60001);
    }

    protected void Load(int sceneId)
    {
        if (scene != null)
        {
            UnityEngine.Object.Destroy(scene.root);
        }
        scene = new Scene(sceneId);
        parent = scene.root.AddComponent<Recorder>();
        slots = scene.matrix.matrix;
        // One frame lets the new scene's scripts run before any check.
        Engine.RunFrame(0.02f);
    }

    protected GameObject Item(int generalId)
    {
        return scene.list.findGeneralListItem(generalId).gameObject;
    }

    protected int Hero(int cell)
    {
        return slots[cell].GeneralListItemViewer == null ? 0 : slots[cell].GeneralListItemViewer.Response.General_id;
    }

    // The requests that arrived, as "command generalId cell type" or "command generalId ownership".
    protected List<string> Requests()
    {
        List<string> got = new List<string>();
        // Pending sees only connections already queued; each one is read frame by frame until it
        // closes.
        while (server.Pending())
        {
            using (TcpClient client = server.AcceptTcpClient())
            {
                for (Request r = Request.Read(client.GetStream()); r != null; r = Request.Read(client.GetStream()))
                {
                    PlayerEmbattleRequest e = r.Message as PlayerEmbattleRequest;
                    GeneralsOperationRequest o = r.Message as GeneralsOperationRequest;
                    got.Add(r.Command + " " + (e != null ? e.General_id + " " + e.Cell + " " + e.Type : o.General_id + " " + o.Has_ownership));
                }
            }
        }
        return got;
    }

    public void Dispose()
    {
        UnityEngine.Object.Destroy(scene.root);
        Engine.RunFrame(0.02f);
        // Also removes 104 and 105, which some tests add.
        for (int id = 101; id <= 105; id++)
        {
            GeneralManager.instance.remove(id);
        }
        server.Stop();
    }
}
