namespace com.rg.RgOne
{
    /// <summary>
    /// CONFIG_SKILL.type1/type2: a Damage part hits the other side, a Revive part (type 2) heals own side.
    /// </summary>
    public enum SkillType
    {
        Damage = 1,
        Revive = 2,
    }

    /// <summary>
    /// CONFIG_BUFF.type, as Buff.Tick dispatches it.
    /// </summary>
    public enum BuffType
    {
        DotDamage = 1,
        Stun = 2,
        Decrease = 3,
        Shield = 4,
        Dedication = 5,
        Fighting = 6,
        SpeedUp = 7,
        Inspire = 8,
        HotDamage = 9,
        Ill = 10,
        Curse = 11,
        Clean = 12,
    }

    /// <summary>
    /// Kind of flying number: damage or healing.
    /// </summary>
    public enum NumType
    {
        AtkNum,
        HpNum,
    }
}
