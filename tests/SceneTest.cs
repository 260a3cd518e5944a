using System;
using System.Collections.Generic;
using Qarth;
using SydaTia.Example;
using SydaTia.Game;
using UnityEngine;
using Xunit;

// The game keeps its state in static singletons.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SydaTia.Tests
{
    /// <summary>
    /// Builds scenes as the example does and destroys their boxes and panels after each test, so no
    /// box flies and no button answers in the next one. The singletons live on: each test sets the
    /// player state it reads.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected const float FRAME = 0.02f;

        private List<Scene> m_Scenes = new List<Scene>();

        protected static PlayerInfoData Player
        {
            get
            {
                return TSingleton<GameDataMgr>.S.GetPlayerInfoData();
            }
        }

        protected static void SetCoins(double coins)
        {
            Player.AddCoinNum(coins - Player.GetCoinNum());
        }

        // What an active cost discount buff divides the costs by.
        protected static double Discount()
        {
            DailyBuffMgr buffMgr = TSingleton<DailyBuffMgr>.S;
            return buffMgr.IsBuffActive() && buffMgr.GetBuffEnum == BuffEnum.CostDiscountBuff ? buffMgr.GetBuffValue : 1d;
        }

        /// <summary>
        /// A started scene: the panel builds its controllers and flies the box. Given a box type,
        /// the panel stays off and the box flies with that type.
        /// </summary>
        protected Scene StartScene(FlyableBox.FlyBoxType? boxType = null)
        {
            Scene scene = new Scene();
            m_Scenes.Add(scene);
            if (boxType.HasValue)
            {
                scene.Panel.enabled = false;
                scene.Box.gameObject.SetActive(true);
                scene.Box.Fly("", boxType.Value);
            }
            PlayerLoop.Step(FRAME);
            return scene;
        }

        public void Dispose()
        {
            foreach (Scene scene in m_Scenes)
            {
                UnityEngine.Object.Destroy(scene.Box.gameObject);
                UnityEngine.Object.Destroy(scene.Panel.gameObject);
            }
        }
    }
}
