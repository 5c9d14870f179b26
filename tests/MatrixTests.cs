/*
 * Drives the matrix of slots in the scene that SceneTest builds: placing, moving and refusing
 * heroes, locked slots, odds and the requests that reach the test listener. Requests come back as
 * "command generalId cell type" strings, and Embattle is the command prefix of slot requests.
 */
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using Xunit;

public class MatrixTests : SceneTest
{
    private const string Embattle = "1302 ";

    [Fact]
    public void SlotShowsAHeroAndItsLock()
    {
        GeneralListItemViewScript listed = Item(102).GetComponent<GeneralListItemViewScript>();
        // The setter puts a copy of the item under the slot, turns off the slot's collider and
        // sets the listed hero's Cell to 1, the slot's index.
        slots[1].GeneralListItemViewer = listed;
        Assert.NotSame(listed, slots[1].GeneralListItemViewer);
        Assert.Same(slots[1].transform, slots[1].GeneralListItemViewer.transform.parent);
        Assert.False(slots[1].GetComponent<BoxCollider>().enabled);
        Assert.Equal(1, listed.Response.Cell);
        slots[1].GeneralListItemViewer = null;
        Assert.True(slots[1].GetComponent<BoxCollider>().enabled);

        // Locked slot 3 shows its lock sprite and unlock text and has its checkbox off; slot 4's
        // label is empty.
        Assert.True(slots[3].spriteLock.gameObject.activeSelf);
        Assert.False(slots[3].GetComponent<UICheckbox>().enabled);
        Assert.Equal("10级开启", slots[3].labelLock.text);
        Assert.Equal("", slots[4].labelLock.text);
        Assert.False(slots[0].spriteLock.gameObject.activeSelf);
    }

    [Fact]
    public void HeroDroppedFromTheListOrAnotherSlot()
    {
        Scene.Drop(Item(101), slots[0].gameObject);
        // The placement shows after a frame: the list item is hidden but kept under the grid, and
        // one type-1 request for 101 in cell 0 arrives.
        Engine.RunFrame(0.02f);
        Assert.Equal(101, Hero(0));
        Assert.False(Item(101).activeSelf);
        Assert.Same(scene.list.grid.transform, Item(101).transform.parent);
        Assert.False(slots[0].GetComponent<FunctionNotify>());
        Assert.Equal(new[] { Embattle + "101 0 1" }, Requests());

        // A hero dropped from the list on a taken slot goes back to the grid.
        Scene.Drop(Item(102), slots[0].gameObject);
        Assert.Equal(101, Hero(0));
        Assert.Same(scene.list.grid.transform, Item(102).transform.parent);
        slots[1].OnDrop2(Item(102));
        // Moving 102 from slot 1 onto slot 0 sends 101 back to the list with Cell 255, and gives
        // two requests, cell 1 then cell 0.
        Scene.Drop(slots[1].GeneralListItemViewer.gameObject, slots[0].gameObject);
        Engine.RunFrame(0.02f);
        Assert.Equal(102, Hero(0));
        Assert.Equal(0, Hero(1));
        Assert.Equal(255, scene.list.findGeneral(101).Cell);
        Assert.Contains("UpdateGeneral 101", parent.got);
        Assert.Equal(new[] { Embattle + "102 1 1", Embattle + "102 0 1" }, Requests());

        Scene.Drop(Item(103), slots[9].gameObject);
        Scene.Drop(slots[9].GeneralListItemViewer.gameObject, slots[2].gameObject);
        Engine.RunFrame(0.02f);
        Assert.Equal(0, Hero(9));
        Assert.Equal(103, Hero(2));
        Scene.Drop(slots[2].GeneralListItemViewer.gameObject, slots[9].gameObject);
        // OnDrop2 with another slot's hero moves it, so slot 9 empties and slot 1 takes 103.
        slots[1].OnDrop2(slots[9].GeneralListItemViewer.gameObject);
        Assert.Equal(0, Hero(9));
        Assert.Equal(103, Hero(1));
    }

    [Fact]
    public void DropsThatAreRefused()
    {
        Scene.Drop(Item(101), slots[0].gameObject);
        // Drains the first placement's request so the last check sees only the refused drop.
        Requests();
        GameObject hero = slots[0].GeneralListItemViewer.gameObject;
        // The last hero on the matrix may not leave for slot 9: a tip shows and the hero stays in
        // slot 0.
        Scene.Drop(hero, slots[9].gameObject);
        Assert.Equal("最后一个武将不能助阵", scene.matrix.labelTip.text);
        Assert.Same(slots[0].transform, hero.transform.parent);
        Assert.Equal(101, Hero(0));

        Scene.Drop(Item(102), slots[3].gameObject);
        Assert.Same(scene.list.grid.transform, Item(102).transform.parent);
        Assert.Equal(0, Hero(3));
        Assert.Empty(Requests());
    }

    [Fact]
    public void LockedSlotClickedAsksToOpenIt()
    {
        Scene.Click(slots[3].gameObject);
        // Two clicks give one type-4 request for cell 3; the collider is still off at 2.9 seconds
        // and back on at 3.1.
        Scene.Click(slots[3].gameObject);
        Assert.Equal(new[] { Embattle + "0 3 4" }, Requests());
        Engine.RunFrame(2.9f);
        Assert.False(slots[3].GetComponent<BoxCollider>().enabled);
        Engine.RunFrame(0.2f);
        Assert.True(slots[3].GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void SlotOdds()
    {
        // 60, 70, 100 shows "60%" with the add button; 100, 100, 0 hides it; a locked slot shows
        // unlock text instead, and a null button is tolerated.
        slots[0].SetZhuInfo(60, 70, 100);
        Assert.Equal("60%", slots[0].mCurProbLabel.text);
        Assert.True(slots[0].mBtnAdd.activeSelf);
        slots[0].SetZhuInfo(100, 100, 0);
        Assert.False(slots[0].mBtnAdd.activeSelf);
        slots[3].SetZhuInfo(60, 70, 100);
        Assert.Equal("点击解锁", slots[3].mCurProbLabel.text);
        slots[1].mBtnAdd = null;
        slots[1].SetZhuInfo(100, 100, 0);
        Assert.Equal("100%", slots[1].mCurProbLabel.text);

        // AddZhuMatrix sends a type-5 request with general id 0 for the slot's cell.
        slots[0].SendMessage("AddZhuMatrix", null, SendMessageOptions.RequireReceiver);
        Assert.Equal(new[] { Embattle + "0 0 5" }, Requests());
    }

    [Fact]
    public void SlotChosenUnlessLocked()
    {
        Scene.Click(slots[1].gameObject);
        // Activating locked slot 3 tells the parent nothing, so only slot 1's click is recorded.
        slots[3].SendMessage("OnActivateMaxtrix", true, SendMessageOptions.RequireReceiver);
        Assert.Equal(new[] { "OnActivateMatrix 1" }, parent.got.FindAll(s => s.StartsWith("OnActivateMatrix")));
        Assert.True(slots[1].GetComponent<UICheckbox>().isChecked);
    }

    [Fact]
    public void GeneralsOperationButtonSendsOneRequest()
    {
        // A press down and up sends one 1301 request for hero 101 with ownership True; with an
        // empty objl nothing is sent.
        scene.operation.SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);
        scene.operation.SendMessage("OnPress", false, SendMessageOptions.RequireReceiver);
        Assert.Equal(new[] { "1301 101 True" }, Requests());

        scene.operation.objl = new GameObject("Empty");
        scene.operation.SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);
        Assert.Empty(Requests());
    }

    [Fact]
    public void RequestSentWhileNothingListensArrivesLater()
    {
        // The listener comes back on the same port, the one GAME_SERVER_PORT names. The first
        // request does not arrive on its own; after the second send both arrive, in order.
        int port = ((IPEndPoint)server.LocalEndpoint).Port;
        server.Stop();
        scene.matrix.matrix[0].SendMessage("AddZhuMatrix", null, SendMessageOptions.RequireReceiver);
        server = new TcpListener(IPAddress.Loopback, port);
        server.Start();
        Assert.Empty(Requests());
        scene.matrix.matrix[1].SendMessage("AddZhuMatrix", null, SendMessageOptions.RequireReceiver);
        Assert.Equal(new[] { Embattle + "0 0 5", Embattle + "0 1 5" }, Requests());
    }
}
