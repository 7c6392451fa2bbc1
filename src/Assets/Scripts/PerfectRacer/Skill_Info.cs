/// <summary>
/// Holds a skill's index, 0xff until parsed, and its spent points.
/// </summary>
public class Skill_Info
{
    public int m_SkillIndex = 0xff;
    public int m_SkillPoint;

    public Skill_Info CopyInstance()
    {
        return new Skill_Info { m_SkillIndex = this.m_SkillIndex, m_SkillPoint = this.m_SkillPoint };
    }
}
