/*
 * Connects one upgrade button view to its data object. The constructor runs Init, which sends
 * clicks of both the button and its background to the given callback and registers HandleEvent for
 * skill level-ups and buff activation. Init then draws the text, cost, progress, background sprite
 * and buff label. A level-up for this button's skill redraws with the progress star and, at a full
 * bar, the big upgrade effect. RefreshBtnBg only changes the look when affordability flips, and
 * Release must be called to undo the event registration.
 */
using DG.Tweening;
using Qarth;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class MainGameButtonController : IEntityController
    {
        private MainGameButtonData m_Data;
        private MainGameButtonView m_View;
        private Action m_OnBtnClickCallback;

        /// <summary>
        /// Last known affordability. Starting at true means an affordable first check causes no
        /// pulse, while an unaffordable one swaps to the disabled sprite.
        /// </summary>
        private bool m_CanUpgrade = true;

        public MainGameButtonController(MainGameButtonView view, MainGameButtonData data, Action callback)
        {
            m_View = view;
            m_Data = data;
            m_OnBtnClickCallback = callback;
            Init();
        }

        public void Init()
        {
            // Assigning clickAction replaces any earlier handler on that component rather than
            // adding one.
            m_View.Button.GetComponent<ButtonClickStay>().clickAction = () =>
            {
                // The callback is invoked without a null check, so a controller built with null
                // throws on a click.
                m_OnBtnClickCallback();
            };
            m_View.BgButton.onClick.AddListener(() =>
            {
                m_OnBtnClickCallback();
            });
            TSingleton<EventSystem>.S.Register(EventID.OnSkillLevelUp, HandleEvent);
            TSingleton<EventSystem>.S.Register(EventID.OnBuffActive, HandleEvent);

            Refresh();

            RefreshBtnBg();
            if (TSingleton<DailyBuffMgr>.S.IsBuffActive())
            {
                ShowBuff();
            }
            else
            {
                m_View.BuffRoot.localScale = Vector3.zero;
            }
            m_View.BigUpdateEffect.gameObject.SetActive(false);
        }

        private void HandleEvent(int key, params object[] args)
        {
            switch ((EventID)key)
            {
                case EventID.OnSkillLevelUp:
                    // Every skill level-up refreshes the stored level, even for other skills, but
                    // only a matching skill redraws the view.
                    m_Data.SetLevel();
                    // args[0] is cast to SkillType, so senders must pass that type first.
                    if (args != null && (SkillType)args[0] == m_Data.GetSkillEnum())
                    {
                        Refresh(true);
                    }
                    break;
                case EventID.OnBuffActive:
                    ShowBuff();
                    break;
            }
        }

        private void ShowBuff()
        {
            // A cost-discount buff labels every button with the shared discount text. Other buffs
            // only label the button whose data reports the same BuffEnum.
            if (TSingleton<DailyBuffMgr>.S.GetBuffEnum == BuffEnum.CostDiscountBuff)
            {
                m_View.BuffRoot.localScale = Vector3.one;
                m_View.BuffText.text = string.Format(TDLanguageTable.Get("dailybuff_costdiscountactive"), TSingleton<DailyBuffMgr>.S.GetBuffValueStr);
            }
            else if (m_Data.GetBuffEnum() == TSingleton<DailyBuffMgr>.S.GetBuffEnum)
            {
                m_View.BuffRoot.localScale = Vector3.one;
                m_View.BuffText.text = string.Format(m_Data.GetBuffText(), TSingleton<DailyBuffMgr>.S.GetBuffValueStr);
            }
            else
            {
                m_View.BuffRoot.localScale = Vector3.zero;
            }
        }

        public void RefreshBtnBg()
        {
            // The sprite and pulse change only on a transition; repeated calls with the same
            // affordability do nothing.
            if (TSingleton<GameDataMgr>.S.GetPlayerInfoData().GetCoinNum() >= m_Data.GetUpgradeCost())
            {
                if (!m_CanUpgrade)
                {
                    m_CanUpgrade = true;
                    m_View.BtnImage.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("main_btn");
                    Sequence seq = DOTween.Sequence();
                    seq.Append(m_View.transform.DOScale(1.1f, 0.2f));
                    seq.Append(m_View.transform.DOScale(1f, 0.2f));
                    // Each loop scales to 1.1 and back in 0.4 seconds, so the pulse lasts 1.2
                    // seconds.
                    seq.SetLoops(3);
                }
            }
            else
            {
                if (m_CanUpgrade)
                {
                    m_CanUpgrade = false;
                    m_View.BtnImage.sprite = TSingleton<SpriteLoader>.S.GetSpriteByName("main_unable_button");
                }
            }
        }

        public void Refresh(bool IsUpdate = false)
        {
            // The level is re-read from player data first, because the cost and several values use
            // the cached m_Level.
            m_Data.SetLevel();
            m_View.LevelText.text = m_Data.GetLevel().ToString();
            m_View.UpgradeCostText.text = StringHelper.MinifyFormat(m_Data.GetUpgradeCost());

            // Formatting is chosen by comparing the localized name. Property5 and property6 append
            // the number and a percent sign to the name, with property6 scaled by 100 (0.25
            // becomes 25). Property2 shows double the value, property1 uses the data's own string,
            // and the rest use the name as a format string.
            if (m_Data.GetName() == TDLanguageTable.Get("maingame_property5_name"))
            {
                m_View.ValueText.text = m_Data.GetName() + StringHelper.MinifyFormat(m_Data.GetValue()) + "%";
            }
            else if (m_Data.GetName() == TDLanguageTable.Get("maingame_property6_name"))
            {
                m_View.ValueText.text = m_Data.GetName() + StringHelper.MinifyFormat(m_Data.GetValue() * 100) + "%";
            }
            else if (m_Data.GetName() == TDLanguageTable.Get("maingame_property2_name"))
            {
                m_View.ValueText.text = string.Format(m_Data.GetName(), StringHelper.MinifyFormat(m_Data.GetValue() * 2));
            }
            else if (m_Data.GetName() == TDLanguageTable.Get("maingame_property1_name"))
            {
                m_View.ValueText.text = string.Format(m_Data.GetName(), m_Data.GetValueStr());
            }
            else
            {
                m_View.ValueText.text = string.Format(m_Data.GetName(), StringHelper.MinifyFormat(m_Data.GetValue()));
            }

            float progress = m_Data.GetBigUpgradeProgress();
            m_View.ProgressBar.fillAmount = progress;

            if (IsUpdate)
            {
                RectTransform rt = m_View.ProgressStar;

                rt.gameObject.SetActive(true);
                rt.localScale = Vector3.zero;
                // The star grows to full size in 0.1 seconds, and the yoyo loop shrinks it back to
                // zero.
                rt.DOScale(Vector3.one, 0.1f).SetLoops(2, LoopType.Yoyo);
                // The star moves 140 units for a full bar, so a progress of 0.5 puts it at x = 70.
                rt.anchoredPosition = new Vector2(140f * progress, 0);
                rt.eulerAngles = new Vector3(0, 0, UnityEngine.Random.Range(0, 180));
                // A full bar plays the big upgrade animation once and hides it after a delay of 1,
                // hosted by a MonoBehaviour on the view's object.
                if(progress >= 1)
                {
                    m_View.BigUpdateEffect.gameObject.SetActive(true);
                    m_View.BigUpdateEffect.AnimationState.SetAnimation(0, "animation", false);
                    m_View.GetComponent<MonoBehaviour>().CallWithDelay(()=>
                    {
                        m_View.BigUpdateEffect.gameObject.SetActive(false);
                    }, 1);
                }
            }
        }

        /// <summary>
        /// Unregisters both handlers that Init registered; without this call those registrations
        /// remain.
        /// </summary>
        public void Release()
        {
            TSingleton<EventSystem>.S.UnRegister(EventID.OnSkillLevelUp, HandleEvent);
            TSingleton<EventSystem>.S.UnRegister(EventID.OnBuffActive, HandleEvent);
        }

        public void Reset()
        {
        }

        public void Update()
        {
        }

        /// <summary>
        /// Returns the cost without refreshing, so it reflects the level stored at the last
        /// SetLevel.
        /// </summary>
        public double GetUpgradeCost()
        {
            return m_Data.GetUpgradeCost();
        }
    }
}
