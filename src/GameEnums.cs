/*
 * Id enums; the Qarth EventSystem keys its handlers by each EventID's int value.
 */
namespace SydaTia.Game
{
    public enum EventID
    {
        OnSkillLevelUp,
        OnBuffActive,
        OnFlyBoxDestroyed
    }

    public enum UIID
    {
        EffectActivePanel
    }

    public enum SkillType
    {
        None,
        FoodValue,
        KnifeSpeed,
        OfflineTime,
        CriticRate,
        CriticValue
    }

    /// <summary>
    /// DailyBuffMgr picks DayOfYear % 4 + 1, so it only ever chooses the four values after None,
    /// and reordering them changes which buff each day picks.
    /// </summary>
    public enum BuffEnum
    {
        None,
        FoodValueBuff,
        KnifeSpeedBuff,
        KnifeCriticBuff,
        CostDiscountBuff
    }
}
