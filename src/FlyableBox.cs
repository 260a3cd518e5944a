/*
 * Drives a tappable reward box that drifts across the screen along a random zigzag path for 30
 * seconds. Fly picks a diamond or coin amount, builds the waypoints with GetWayPoints and starts
 * the tween. A tap while flying stops the tween, hides the box and shows a rewarded ad when one is
 * ready. A successful ad opens a panel whose confirm action grants the amount. Every path ends in
 * Destroy, and OnDestroy then sends OnFlyBoxDestroyed.
 */
using DG.Tweening;
using Qarth;
using Spine.Unity;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace SydaTia.Game
{
    public class FlyableBox : MonoBehaviour
    {
        public enum FlyBoxType
        {
            Coin,
            Diamond
        }

        [SerializeField]
        private Button m_Btn;

        [SerializeField]
        private SkeletonGraphic m_Spine;

        /// <summary>
        /// Eight points: the first five descend from the top edge to the bottom edge, the last
        /// three climb back up, and they alternate left and right.
        /// </summary>
        private int m_WayPointCount = 8;

        private Tweener m_MoveTween;

        private bool m_IsFlying;

        private FlyBoxType m_FlyBoxType;
        private string m_RewardId;

        private double m_RewardCount;
        private void Start()
        {
            // Start picks the Spine animation from m_FlyBoxType, so Fly has to be called before
            // Start runs, in the same frame as instantiation, or a diamond box shows the coin
            // animation.
            m_Btn.onClick.AddListener(() =>
            {
                // Taps only count while the tween is running; m_IsFlying is set in Fly and cleared
                // when the path completes.
                if (m_IsFlying)
                {
                    OpenBox();
                }
            });
            if (m_FlyBoxType == FlyBoxType.Coin)
            {
                m_Spine.AnimationState.SetAnimation(0, "animation", true);
            }
            else
            {
                m_Spine.AnimationState.SetAnimation(0, "animation2", true);
            }
        }

        private void HandleEvent(int id, params object[] param)
        {

        }

        private void OpenBox()
        {
            if (m_MoveTween != null)
            {
                // Kill(false) stops the path without completing it, so its OnComplete destroy does
                // not run and the ad result or the else branch decides when the box is destroyed.
                m_MoveTween.Kill(false);
            }
            m_Btn.enabled = false;
            // Hiding at once prevents a second tap while the ad is loading or showing.
            this.gameObject.SetActive(false);

            string typeStr;
            if (m_FlyBoxType == FlyBoxType.Coin)
            {
                typeStr = "ADFlyBoxGold";
            }
            else
            {
                typeStr = "ADFlyBoxDiamond";
            }
            TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("c_click_ad", typeStr);
            if (TSingleton<AdsMgrExtend>.S.AdsIsReadyByName())
            {
                TMonoSingleton<AudioMgr>.S.PlaySound("Sound_ButtonClick");
                AdDisplayer.Builder()
                    .SetForceShow(true)
                    .SetOnAdShowResultCallback(OnAdComplete)
                    .SetPlacementID("MainReward")
                    .Show(typeStr);
            }
            else
            {
                // With no ad ready, the box is removed and nothing is granted.
                Destroy(this.gameObject);
            }
        }


        private void OnAdComplete(bool isShowSuccess, bool isRewardSuccess, bool isClick, string rewardId)
        {
            // A reward is granted only when the ad both showed and rewarded; in every other case
            // the box is just destroyed below.
            if (isShowSuccess && isRewardSuccess)
            {
                TSingleton<DailyBuffMgr>.S.AddAdCount(1);
                TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddTotalWatchADCount(1);
                if (m_FlyBoxType == FlyBoxType.Diamond)
                {
                    // The diamond amount reaches the player only when the panel's confirm action
                    // runs, cast to int.
                    TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.EffectActivePanel, null, new ConfirmPanelData("", "effect_active_diamond", TDLanguageTable.Get("effect_active_diamond_title"), string.Format(TDLanguageTable.Get("effect_active_diamond_detail"), m_RewardCount), "", () =>
                    {
                        TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddDiamondNum((int)m_RewardCount);
                    },
                    null));
                }
                else
                {
                    TMonoSingleton<UIMgr>.S.OpenTopPanel<UIID>(UIID.EffectActivePanel, null, new ConfirmPanelData("", "effect_active_gold", TDLanguageTable.Get("effect_active_gold_title"), string.Format(TDLanguageTable.Get("effect_active_gold_detail"), StringHelper.MinifyFormat(m_RewardCount)), "", () =>
                    {
                        // Math.Floor drops any fraction of the coin reward.
                        TSingleton<GameDataMgr>.S.GetPlayerInfoData().AddCoinNum(Math.Floor(m_RewardCount));
                    },
                    null));
                }

            }
            // Runs for every ad result, including failures, while the panel opened above may still
            // be up.
            Destroy(this.gameObject);
        }

        private void OnDestroy()
        {
            // Sent on every destruction: natural end of the path, no ad ready, any ad result, or
            // removal with its scene.
            TSingleton<EventSystem>.S.Send(EventID.OnFlyBoxDestroyed);
        }

        public void Fly(string id, FlyBoxType type)
        {
            m_FlyBoxType = type;
            if (m_FlyBoxType == FlyBoxType.Diamond)
            {
                // The int overload excludes the upper bound, so the box holds 5 to 9 diamonds.
                m_RewardCount = UnityEngine.Random.Range(5, 10);
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("FlyableDiamond");
            }
            else
            {
                double coinValue = TDFoodValueTable.GetCutValue(TSingleton<GameDataMgr>.S.GetPlayerInfoData().foodValuelLevel);
                int factor = TDPrestigeConfigTable.GetFactor(TSingleton<GameDataMgr>.S.GetPlayerInfoData().prestigeLevel);
                // Coins = cut value × prestige factor × a roll of 120 to 209 × 10. For a cut value
                // of 2, a factor of 1 and a roll of 150, that gives 3000.
                m_RewardCount = coinValue * factor * UnityEngine.Random.Range(120, 210) * 10;
                TMonoSingleton<DataAnalysisMgr>.S.CustomEvent("FlyableGold");
            }

            m_IsFlying = true;
            m_RewardId = id;
            Vector3[] wayPoints = GetWayPoints();
            // The path is in local coordinates built from screen pixel sizes. It is covered
            // linearly in 30 seconds along a Catmull-Rom curve through the points.
            m_MoveTween = this.GetComponent<RectTransform>().DOLocalPath(wayPoints, 30.0f, PathType.CatmullRom).SetEase(Ease.Linear)
            .OnComplete(() =>
            {
                // Reaching the end without a tap yields no reward.
                m_IsFlying = false;
                m_MoveTween = null;
                Destroy(this.gameObject);
            });
        }

        private Vector3[] GetWayPoints()
        {
            Vector3[] points = new Vector3[m_WayPointCount];
            for (int i = 0; i < m_WayPointCount; i++)
            {
                Vector3 pos;
                float xValue = 0;

                // Even indices land in the left band between -width/2 and -width/3, and odd ones
                // in the matching band on the right.
                if (i % 2 == 0)
                {
                    xValue = UnityEngine.Random.Range(-Screen.width / 2, -Screen.width / 3);
                }
                else
                {
                    xValue = UnityEngine.Random.Range(Screen.width / 2, Screen.width / 3);
                }

                // With 8 points and a height of 1600, y runs 800, 400, 0, -400, -800 for indices 0
                // to 4, then 0, 400, 800 for indices 5 to 7, because the climb adds a quarter
                // height.
                if (i <= m_WayPointCount / 2)
                {
                    pos = new Vector3(xValue, Screen.height / 2 - i * Screen.height / (m_WayPointCount / 2.0f), 0);
                }
                else
                {
                    pos = new Vector3(xValue, -Screen.height / 2 + (i - m_WayPointCount / 2) * Screen.height / (m_WayPointCount / 2.0f) + Screen.height / 4, 0);
                }
                points[i] = pos;
            }
            return points;
        }
    }
}
