/*
 * Base for the game tests; its constructor gives every test a fresh host on the main menu. Helpers
 * wrap the host: reads and clicks by hierarchy path, run start, frame stepping until a condition
 * holds, zombie placement and screen presses at world points. Click and StartRun each step a frame
 * so UI changes appear before the next assertion.
 */
using System;
using Assets.Scripts.PursuitZombieGame.Battle.Zombie;
using Example;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    // Each test starts at the example's main menu with empty preferences and time at 0.
    public abstract class GameTest
    {
        protected GameTest()
        {
            Scenes.Register();
            Host.Reset();
            Host.Load("Main");
            Host.Frame();
        }

        protected static string Scene => SceneManager.GetActiveScene().name;

        protected static string Text(string path) => Host.Find(path).GetComponent<Text>().text;

        /// <summary>
        /// A missing object counts as inactive rather than throwing.
        /// </summary>
        protected static bool Active(string path) => Host.Find(path)?.activeInHierarchy == true;

        protected static T Find<T>(string path) => Host.Find(path).GetComponent<T>();

        protected static void Click(string path)
        {
            // The path is the failure message, so a bad path names itself.
            Assert.True(Host.Click(path), path);
            Host.Frame();
        }

        protected static void StartRun()
        {
            Click("MainCanvas/Main/btnStart");
            Assert.Equal("game_0", Scene);
            Host.Frame();
        }

        // Runs frames until the condition holds, and fails past max frames.
        protected static void RunUntil(Func<bool> done, int max = 500)
        {
            // The condition is checked before each frame, so no frame runs if it already holds;
            // the last check reports the result.
            for (int i = 0; i < max && !done(); i++) Host.Frame();
            Assert.True(done());
        }

        // A zombie made by the game's own ZombieCreate at a chosen point.
        protected static Transform PlaceZombie(Vector3 at)
        {
            var marker = new GameObject("marker");
            marker.transform.position = at;
            // The new zombie is read back as the last child of the zombie list.
            ZombieCreate.Inst.CreateZombie(marker.transform);
            UnityEngine.Object.Destroy(marker);
            Transform zombies = ZombieCreate.Inst.GetZombies();
            return zombies.GetChild(zombies.childCount - 1);
        }

        protected static void LoseTheLastSoldier()
        {
            PlaceZombie(Host.Find("Player/Soldiers").transform.GetChild(0).position + new Vector3(0, 0, 1));
            RunUntil(() => Active("GameCanvas/Gameover"), 100);
        }

        // Presses the screen where the main camera sees a world point.
        protected static void PressOn(Vector3 world)
        {
            Transform cam = Camera.main.transform;
            Quaternion r = cam.rotation;
            // The conjugate of the unit camera rotation is its inverse, taking the point into
            // camera space; the point must lie in front, z above 0.
            Vector3 local = new Quaternion(-r.x, -r.y, -r.z, r.w) * (world - cam.position);
            // The field of view is vertical in degrees; times PI/360 gives half the angle in
            // radians.
            float tan = (float)Math.Tan(Camera.main.fieldOfView * Math.PI / 360);
            float aspect = Screen.width / (float)Screen.height;
            // Divides by depth to get -1 to 1 coordinates, x scaled by aspect, then maps to
            // pixels; a point on the camera's axis lands at the screen centre.
            Host.Press((local.x / local.z / tan / aspect + 1) / 2 * Screen.width, (local.y / local.z / tan + 1) / 2 * Screen.height);
        }
    }
}
