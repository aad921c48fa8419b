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
        Dedication = 5,
        Fighting = 6,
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
