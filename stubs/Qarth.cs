// Stand-in for the Qarth framework: singletons, the event system, the timer and entity
// interfaces, number text, delayed calls and sprite loading; plain stand-ins for sound, analytics,
// the panel system and the ad service, which keep what they were asked.
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Qarth
{
    public class TSingleton<T> where T : class, new()
    {
        private static T s_Instance;

        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new T();
                }
                return s_Instance;
            }
        }
    }

    // The instance lives on a GameObject of its own.
    public class TMonoSingleton<T> where T : MonoBehaviour
    {
        private static T s_Instance;

        public static T S
        {
            get
            {
                if (s_Instance == null)
                {
                    s_Instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return s_Instance;
            }
        }
    }

    public delegate void OnEvent(int key, params object[] param);

    public class EventSystem
    {
        private Dictionary<int, List<OnEvent>> m_Handlers = new Dictionary<int, List<OnEvent>>();

        public void Register<T>(T key, OnEvent fun) where T : IConvertible
        {
            int id = key.ToInt32(null);
            if (!m_Handlers.ContainsKey(id))
            {
                m_Handlers[id] = new List<OnEvent>();
            }
            m_Handlers[id].Add(fun);
        }

        public void UnRegister<T>(T key, OnEvent fun) where T : IConvertible
        {
            int id = key.ToInt32(null);
            if (m_Handlers.ContainsKey(id))
            {
                m_Handlers[id].Remove(fun);
            }
        }

        // Calls every handler registered for the key.
        public void Send<T>(T key, params object[] args) where T : IConvertible
        {
            int id = key.ToInt32(null);
            if (m_Handlers.ContainsKey(id))
            {
                foreach (OnEvent fun in new List<OnEvent>(m_Handlers[id]))
                {
                    fun(id, args);
                }
            }
        }
    }

    public interface ITimeObserver
    {
        int GetTickCount();
        int GetTickInterval();
        int GetTotalSeconds();
        void OnStart();
        void OnTick(int count);
        void OnPause();
        void OnResume();
        void OnFinished();
        bool ShouldRemoveWhenAreaChanged();
    }

    public interface IEntityController
    {
        void Init();
        void Release();
        void Reset();
        void Update();
    }

    public static class StringHelper
    {
        private static readonly string[] s_Units = { "", "K", "M", "B", "T" };

        // Short number text: 9000 gives 9K, 1500 gives 1.5K, 0.8 gives 0.8.
        public static string MinifyFormat(double value)
        {
            int unit = 0;
            while (Math.Abs(value) >= 1000 && unit < s_Units.Length - 1)
            {
                value /= 1000;
                ++unit;
            }
            return value.ToString("0.##", CultureInfo.InvariantCulture) + s_Units[unit];
        }
    }

    public static class MonoBehaviourExtension
    {
        // Runs the action after that many seconds of frames.
        public static void CallWithDelay(this MonoBehaviour mono, Action call, float delay)
        {
            float left = delay;
            PlayerLoop.AddTicker((float deltaTime) =>
            {
                left -= deltaTime;
                if (left > 0.0001f)
                {
                    return true;
                }
                call();
                return false;
            });
        }
    }

    public class SpriteLoader
    {
        // No art ships: a blank sprite carrying the asked name.
        public Sprite GetSpriteByName(string spriteName)
        {
            Sprite sprite = new Sprite();
            sprite.name = spriteName;
            return sprite;
        }
    }

    public class AudioMgr : MonoBehaviour
    {
        public List<string> PlayedSounds { get; } = new List<string>();

        public void PlaySound(string soundName)
        {
            PlayedSounds.Add(soundName);
        }
    }

    public class DataAnalysisMgr : MonoBehaviour
    {
        public List<string> Events { get; } = new List<string>();

        public void CustomEvent(string eventName)
        {
            Events.Add(eventName);
        }

        public void CustomEvent(string eventName, string label)
        {
            Events.Add(eventName + ":" + label);
        }
    }

    public class UIMgr : MonoBehaviour
    {
        public object LastPanelId { get; private set; }
        public object[] LastPanelArgs { get; private set; }

        public void OpenTopPanel<T>(T uiID, Action<object> listener, params object[] args)
        {
            LastPanelId = uiID;
            LastPanelArgs = args;
        }
    }

    // The ad service: ready, shown and rewarded unless a test or the host turns one off.
    public class AdsMgrExtend
    {
        public bool IsReady = true;
        public bool ShowSucceeds = true;
        public bool RewardSucceeds = true;

        public bool AdsIsReadyByName()
        {
            return IsReady;
        }
    }

    public class AdDisplayer
    {
        private Action<bool, bool, bool, string> m_OnResult;

        public static AdDisplayer Builder()
        {
            return new AdDisplayer();
        }

        public AdDisplayer SetForceShow(bool forceShow)
        {
            return this;
        }

        public AdDisplayer SetOnAdShowResultCallback(Action<bool, bool, bool, string> callback)
        {
            m_OnResult = callback;
            return this;
        }

        public AdDisplayer SetPlacementID(string placementID)
        {
            return this;
        }

        // Answers at once through the result callback.
        public void Show(string tag)
        {
            AdsMgrExtend ads = TSingleton<AdsMgrExtend>.S;
            bool shown = ads.IsReady && ads.ShowSucceeds;
            if (m_OnResult != null)
            {
                m_OnResult(shown, shown && ads.RewardSucceeds, false, tag);
            }
        }
    }
}
