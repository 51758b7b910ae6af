using System;
using System.IO;
using System.Linq;
using Example;
using MIRINO;
using MIRINO.AngryCubeSticks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    // Each test starts the game afresh, with no saved data, through the example's scene and clicks.
    public abstract class Game
    {
        protected readonly StringWriter output = new StringWriter();

        protected Game()
        {
            Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "tests-playerprefs.json"));
            Frames.Reset();
            PlayerPrefs.DeleteAll();
            UnityEngine.Random.InitState(7);
            Console.SetOut(output);
            Scene.Start();
        }

        protected static void Restart()
        {
            Frames.Reset();
            Scene.Start();
        }

        protected static void Do(string command)
        {
            Assert.Null(Program.Command(command.Split(' ')));
        }

        protected static bool Shows(string line) { return Program.Screen().Contains(line); }

        // The shown texts of every label of that name, in screen order.
        protected static string[] Texts(string name)
        {
            return Program.Screen().Where(l => l.StartsWith("text    " + name + ": ")).Select(l => l.Split(": ", 2)[1]).ToArray();
        }

        protected static string Text(string name) { return Texts(name).Last(); }

        protected static GameManager Manager { get { return Singleton<GameManager>.Ins; } }

        protected static Enemy[] Enemies { get { return UnityEngine.Object.FindObjectsOfType<Enemy>(); } }

        // Play then Go, so that enemies come.
        protected static void StartRound()
        {
            Do("click Play");
            Do("wait 1.1");
            Do("click Go");
        }

        // Runs frames until done; with attack, drops whenever an enemy is about to pass under the
        // player, and goes on at each new goal.
        protected static bool PlayUntil(Func<bool> done, float seconds, bool attack = true)
        {
            for (int frame = 0; frame < seconds * 60; frame++)
            {
                if (done()) return true;
                Player player = Manager.Player;
                if (Shows("button  Go")) Do("click Go");
                else if (attack && player && Enemies.Any(e => e.transform.position.x - player.transform.position.x is > 0.2f and < 1.2f)) Do("click Attack");
                else Frames.Step();
            }
            return done();
        }
    }
}
