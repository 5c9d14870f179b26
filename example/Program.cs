// The start: loads one scene on the engine's stand-in, runs its frames and sends a player's input.
using System;
using System.IO;
using System.Linq;
using UnityEngine;

if (Environment.GetEnvironmentVariable("ANDROID_MANIFEST") == null)
{
    Environment.SetEnvironmentVariable("ANDROID_MANIFEST", Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
}
// The generals go into the cache before the scene is built.
Scene.FillCache();
Scene scene = new Scene(60001);
MatrixItemViewScript[] slots = scene.matrix.matrix;
// Running one frame first lets Start run on every active behaviour before any input arrives.
Engine.RunFrame(0.02f);
Print("loaded");

Scene.Drop(scene.list.findGeneralListItem(101).gameObject, slots[0].gameObject);
Print("hero 101 dropped from the list on slot 0");
// Cells 9 to 11 are support cells; cells 0 to 8 are the main formation.
Scene.Drop(slots[0].GeneralListItemViewer.gameObject, slots[9].gameObject);
Print("hero 101 dropped from slot 0 on support slot 9");
Scene.Drop(scene.list.findGeneralListItem(102).gameObject, slots[1].gameObject);
Scene.Drop(slots[1].GeneralListItemViewer.gameObject, slots[0].gameObject);
Print("hero 102 dropped from the list on slot 1, then on slot 0");
Scene.Drop(slots[0].GeneralListItemViewer.gameObject, scene.list.gameObject);
Print("hero 102 dropped on the list");
Scene.Click(slots[3].gameObject);
Print("locked slot 3 clicked");
slots[0].SetZhuInfo(60, 70, 100);
// With RequireReceiver, the engine logs a line if no component on the slot has AddZhuMatrix.
slots[0].SendMessage("AddZhuMatrix", null, SendMessageOptions.RequireReceiver);
Print("slot 0 odds set and raised");
scene.operation.SendMessage("OnPress", true, SendMessageOptions.RequireReceiver);
scene.operation.SendMessage("OnPress", false, SendMessageOptions.RequireReceiver);
Print("generals-operation button pressed");
scene.list.talk(103, "出战！");
for (int i = 0; i < 10; i++)
{
    // Ten frames of 0.05 s move the clock on by 0.5 s, plus the 0.02 s that each Print adds.
    Engine.RunFrame(0.05f);
}
Print("hero 103 talks");
for (int i = 0; i < 30; i++)
{
    Engine.RunFrame(0.05f);
}
Print("1.5 s later");

GameInfo info = GameInfo.instance;
Console.WriteLine("GameInfo: version " + info.ClientVersion + ", publisher " + info.Publisher + ", client type " + info.ClientType + ", sdk type " + info.SdkType
    + ", login " + info.LoginType + ", pay " + info.PayType + ", login request " + info.LoginRequestType + ", sdk exit UI " + info.UseSdkExitUI
    + ", user center " + info.UserCenter + ", change account " + info.ChangeUserAccount + ", create-player stats " + info.StatisticsCreatePlayer
    + ", select-server stats " + info.StaticsticsSelectGameServer + ", in-game stats " + info.StaticsticsInGame);

// Runs one frame before reading the state, so Updates, due Invokes and end-of-frame Destroys have
// already taken effect.
void Print(string what)
{
    Engine.RunFrame(0.02f);
    Console.WriteLine("== " + what);
    // Items are named by their id padded to ten digits, so name order is id order; an asterisk
    // marks a checked item, and inactive items are left out.
    Console.WriteLine("list: " + string.Join(" ", scene.list.grid.GetComponentsInChildren<GeneralListItemViewScript>().OrderBy(g => g.name)
        .Select(g => g.Response.General_id + (g.GetComponent<UICheckbox>().isChecked ? "*" : ""))));
    // Each slot shows "locked", a dash when it is empty, or its general's id.
    Console.WriteLine("slots: " + string.Join(" ", slots.Select(s => s.IsLock ? "locked" : s.GeneralListItemViewer == null ? "-" : s.GeneralListItemViewer.Response.General_id.ToString())));
    // The bubble's text, position and scale are shown only while it is active.
    Console.WriteLine("tip: " + scene.matrix.labelTip.text + "; bubble: " + (scene.list.talkRoot.activeSelf ? "\"" + scene.list.labelTalk.text + "\" at " + scene.list.talkRoot.transform.localPosition
        + " scale " + scene.list.talkRoot.transform.localScale : "hidden"));
}
