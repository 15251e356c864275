/// <summary>
/// Hurt calculation classes: attack types above Physical are magic and meet magic defence.
/// </summary>
static class AICalcHurtType
{
    internal const SkillConfig.AttackCalcType Physical = SkillConfig.AttackCalcType.PT_WuGong;
}
