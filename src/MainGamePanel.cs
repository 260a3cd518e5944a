using Qarth;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace SydaTia.Game
{
    /// <summary>
    /// The main game panel: builds a controller for each upgrade button, upgrades a skill on its
    /// click, keeps the button sprites following the coins and sends the reward box flying.
    /// </summary>
    public class MainGamePanel : MonoBehaviour
    {
        [SerializeField]
        private MainGameButtonView m_FoodValueButton;
        [SerializeField]
        private MainGameButtonView m_KnifeSpeedButton;
        [SerializeField]
        private MainGameButtonView m_KnifeEnduranceButton;
        [SerializeField]
        private MainGameButtonView m_OfflineTimeButton;
        [SerializeField]
        private MainGameButtonView m_KnifeCriticButton;
        [SerializeField]
        private MainGameButtonView m_CriticValueButton;
        [SerializeField]
        private FlyableBox m_FlyableBox;

        private List<MainGameButtonController> m_Controllers = new List<MainGameButtonController>();

        private void Start()
        {
            PlayerInfoData player = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
            AddButton(m_FoodValueButton, new MainGameButtonFoodValueData(), () => { ++player.foodValuelLevel; });
            AddButton(m_KnifeSpeedButton, new MainGameButtonKnifeSpeedData(), () => { ++player.knifeSpeedLevel; });
            AddButton(m_KnifeEnduranceButton, new MainGameButtonKnifeEnduranceData(), () => { ++player.knifeEnduranceLevel; });
            AddButton(m_OfflineTimeButton, new MainGameButtonOfflineTimeData(), () => { ++player.offlineTimeLevel; });
            AddButton(m_KnifeCriticButton, new MainGameButtonKnifeCriticData(), () => { ++player.knifeCriticLevel; });
            AddButton(m_CriticValueButton, new MainGameButtonKnifeCriticValueData(), () => { ++player.criticValueLevel; });

            // The box stays inactive in the scene until it is given its type here.
            m_FlyableBox.gameObject.SetActive(true);
            m_FlyableBox.Fly("", (FlyableBox.FlyBoxType)UnityEngine.Random.Range(0, 2));
        }

        private void Update()
        {
            foreach (MainGameButtonController controller in m_Controllers)
            {
                controller.RefreshBtnBg();
            }
        }

        // The controllers' event handlers go with the panel.
        private void OnDestroy()
        {
            foreach (MainGameButtonController controller in m_Controllers)
            {
                controller.Release();
            }
        }

        private void AddButton(MainGameButtonView view, MainGameButtonData data, Action raiseLevel)
        {
            m_Controllers.Add(new MainGameButtonController(view, data, () =>
            {
                // With enough coins the cost is spent and the skill's level rises by one.
                PlayerInfoData player = TSingleton<GameDataMgr>.S.GetPlayerInfoData();
                double cost = data.GetUpgradeCost();
                if (player.GetCoinNum() >= cost)
                {
                    player.AddCoinNum(-cost);
                    raiseLevel();
                    TSingleton<EventSystem>.S.Send(EventID.OnSkillLevelUp, data.GetSkillEnum());
                }
            }));
        }
    }
}
