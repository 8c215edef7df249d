using System;
using System.IO;
using HOF;
using UnityEngine;
using Xunit;

// The engine stand-in is one shared world, so tests run one after another.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HOF.Tests
{
    /// <summary>
    /// Starts the game as the Player does (a GameManager object, one frame), in a save folder of
    /// its own, with the services back at their defaults; fails the test on any exception the
    /// engine caught in a message, coroutine, invoke or tween.
    /// </summary>
    public abstract class GameTest : IDisposable
    {
        protected readonly string m_SaveDir = Path.Combine(Path.GetTempPath(), "hof-test-" + Guid.NewGuid().ToString("N"));

        protected GameTest()
        {
            Application.persistentDataPath = m_SaveDir;
            Norvario.SDK.ASCSDKInterface.Instance.SetTestPayResult(false);
            AdManager.Instance.m_Ready = true;
            AdManager.IsBuyAd = false;
            Environment.SetEnvironmentVariable("CHANNEL_ID", null);
            Restart();
        }

        /// <summary>Ends the running game and starts it again on the same saves.</summary>
        protected static void Restart()
        {
            Engine.Reset();
            TalkingDataGA.Calls.Clear();
            new GameObject("GameManager").AddComponent<GameManager>();
            Engine.Frame();
        }

        protected static T Win<T>(WindowName name) where T : WindowBase
        {
            return WindowManager.Instance.GetWindow<T>(name);
        }

        protected static T Open<T>(WindowName name) where T : WindowBase
        {
            return WindowManager.Instance.OpenWindow<T>(name);
        }

        protected static Window_Start Title
        {
            get { return Win<Window_Start>(WindowName.Window_Start); }
        }

        protected static Window_CW Dialog
        {
            get { return Win<Window_CW>(WindowName.Window_CW); }
        }

        protected static bool IsShown(WindowName name)
        {
            var win = Win<WindowBase>(name);
            return win != null && win.gameObject.activeInHierarchy;
        }

        /// <summary>The floating text, while it is shown.</summary>
        protected static string Floating
        {
            get { return UIRoot.Instance.m_FloatingText.gameObject.activeSelf ? UIRoot.Instance.m_FloatingText.text : null; }
        }

        public void Dispose()
        {
            var errors = Engine.Exceptions.ToArray();
            try { Directory.Delete(m_SaveDir, true); } catch (IOException) { }
            Assert.Empty(errors);
        }
    }
}
