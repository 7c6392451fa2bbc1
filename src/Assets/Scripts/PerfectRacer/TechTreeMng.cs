/*
 * Keeps one TechTree per car ID, cloned from the shared templates, and turns race events into
 * skill effects. The skill base data and the tree templates live in two static managers created
 * once for all instances. The current tree is the one for the user's car ID. On an event, active
 * skills with points whose base Event matches are collected and self skills are passed over. Each
 * remaining skill is rolled with IsHappen, and a hit is applied to the local player's car through
 * a SkillFunc handler chosen by skill index. Self skills are fired separately by item type through
 * UseSelfSkill.
 */
using System;
using System.Collections;
using GS_ST;
using MessageTable;
using UnityEngine;

public class TechTreeMng : ResMng
{
    /// <summary>
    /// Static, so they are built when the class is first used and shared by every TechTreeMng.
    /// </summary>
    private static BasicSkillMng m_BasicSkillMng = new BasicSkillMng();
    private static BasicTechTreeMng m_BasicTechTreeMng = new BasicTechTreeMng();
    private PlayGUI m_pGUI;

    /// <summary>
    /// Stores the copy under CarID, so later lookups by car ID return this copy.
    /// </summary>
    public TechTree AddTechTree(uint CarIndex, uint CarID)
    {
        TechTree techTreeInstance = m_BasicTechTreeMng.GetTechTreeInstance(CarIndex, CarID);
        base.Add(CarID, techTreeInstance);
        return techTreeInstance;
    }

    /// <summary>
    /// The order matters. The GUI gets the skill index first. The cell's UseSkill then starts its
    /// timer if the skill is time-based. Only after that are the State and Snd_State values for the
    /// cell's current points read and passed to the handler. If FindSkillPos finds no cell, row and
    /// column stay 0.
    /// </summary>
    public void ApplySkillToBoCar(BOCar pCar, uint SkillIndex)
    {
        if (pCar != null)
        {
            SkillFunc func = new SkillFunc();
            func.BindCar(pCar);
            ClientMain.DebugMsg("ApplySkillToBoCar : " + SkillIndex);
            // The PlayGUI component is looked up once and cached for later calls.
            if (this.m_pGUI == null)
            {
                this.m_pGUI = Util.FindComponent("PlayGUI", typeof(PlayGUI)) as PlayGUI;
            }
            this.m_pGUI.SetSkillIndex((int) SkillIndex);
            int outRow = 0;
            int outCol = 0;
            this.GetCurrentTechTree().FindSkillPos(SkillIndex, ref outRow, ref outCol);
            this.GetCurrentTechTree().GetSkill(outRow, outCol).UseSkill();
            float pfThirdParam = this.GetCurTechSkillState(SkillIndex, outRow, outCol);
            float pfFourthParam = this.GetCurTechSkillSndState(SkillIndex, outRow, outCol);
            // The switch works on SkillIndex plus one, so index 0 calls Skill_01 and index 25
            // calls SKill_26; an index with no matching case calls no handler.
            switch ((SkillIndex + 1))
            {
                case 1:
                    func.Skill_01(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 2:
                    func.Skill_02(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 3:
                    func.Skill_03(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 4:
                    func.Skill_04(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 5:
                    func.Skill_05(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 6:
                    func.Skill_06(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 7:
                    func.Skill_07(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 8:
                    func.Skill_08(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 9:
                    func.Skill_09(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 10:
                    func.Skill_10(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 11:
                    func.Skill_11(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 12:
                    func.Skill_12(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 13:
                    func.Skill_13(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 14:
                    func.Skill_14(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 15:
                    func.Skill_15(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 0x11:
                    func.Skill_17(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 0x13:
                    func.Skill_19(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 20:
                    func.Skill_20(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 0x15:
                    func.Skill_21(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 0x16:
                    func.Skill_22(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 0x17:
                    func.Skill_23(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 0x18:
                    func.Skill_24(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 0x19:
                    func.Skill_25(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;

                case 0x1a:
                    func.SKill_26(SkillIndex, outRow, outCol, pfThirdParam, pfFourthParam);
                    break;
            }
        }
    }

    /// <summary>
    /// Splits each byte into its high and low four bits, high first, so 0x35 becomes 3 and 5.
    /// Shifting left, masking to 0xff and shifting right keeps only the low four bits.
    /// </summary>
    public static byte[] ChangeSkillInfo(byte[] SkillInfo)
    {
        byte[] buffer = new byte[SkillInfo.Length * 2];
        for (int i = 0; i < SkillInfo.Length; i++)
        {
            buffer[i * 2] = (byte) (SkillInfo[i] >> 4);
            buffer[(i * 2) + 1] = (byte) (((SkillInfo[i] << 4) & 0xff) >> 4);
        }
        return buffer;
    }

    public static BasicSkillMng GetBasicSkillMng()
    {
        return m_BasicSkillMng;
    }

    public static BasicTechTreeMng GetBTTMng()
    {
        return m_BasicTechTreeMng;
    }

    /// <summary>
    /// Keeps activated skills that have at least one point and whose base Event equals Skillevent;
    /// returns an empty array when there is no current tree.
    /// </summary>
    public Skill[] GetCurTechActiveSkillByEvent(SKILL_EVENT Skillevent)
    {
        TechTree currentTechTree = this.GetCurrentTechTree();
        ArrayList list = new ArrayList();
        if (currentTechTree != null)
        {
            foreach (Skill skill in currentTechTree.GetActivatedSkill())
            {
                if ((skill.GetSkillPoint() > 0) && (this.GetSkillEvent(skill) == Skillevent))
                {
                    list.Add(skill);
                }
            }
        }
        return (Skill[]) list.ToArray(typeof(Skill));
    }

    /// <summary>
    /// Selects activated skills whose base SelfCheck equals the item type's value. Points are not
    /// checked here, but IsHappen returns false for a skill with zero points.
    /// </summary>
    public Skill[] GetCurTechActiveSkillByItemType(ItemType eType)
    {
        TechTree currentTechTree = this.GetCurrentTechTree();
        ArrayList list = new ArrayList();
        if (currentTechTree != null)
        {
            foreach (Skill skill in currentTechTree.GetActivatedSkill())
            {
                BasicSkill skill2 = m_BasicSkillMng.GetSkill((uint) skill.GetSkillIndex());
                if (skill2.SelfCheck == ((int) eType))
                {
                    list.Add(skill);
                }
            }
        }
        return (Skill[]) list.ToArray(typeof(Skill));
    }

    public Skill GetCurTechActiveSkill(uint SkillIndex)
    {
        foreach (Skill skill in this.GetCurrentTechTree().GetActivatedSkill())
        {
            if (skill.GetSkillIndex() == SkillIndex)
            {
                return skill;
            }
        }
        return null;
    }

    public Skill GetCurTechSkill(int Row, int Col)
    {
        return this.GetCurrentTechTree().GetSkill(Row, Col);
    }

    /// <summary>
    /// The point count is clamped to 5 and shifted to a 0-based index, so 3 points read
    /// Snd_State[2] and 7 points read Snd_State[4]; zero points give 0.
    /// </summary>
    public float GetCurTechSkillSndState(uint SkillIndex, int Row, int Col)
    {
        BasicSkill skill = m_BasicSkillMng.GetSkill(SkillIndex);
        int num = this.GetCurTechSkill(Row, Col).GetSkillPoint();
        if (num > 5)
        {
            num = 5;
        }
        num--;
        if (num < 0)
        {
            return 0f;
        }
        return skill.Snd_State[num];
    }

    /// <summary>
    /// Uses the same clamp as the second state: 3 points read State[2], and 0 points give 0.
    /// </summary>
    public float GetCurTechSkillState(uint SkillIndex, int Row, int Col)
    {
        BasicSkill skill = m_BasicSkillMng.GetSkill(SkillIndex);
        int num = this.GetCurTechSkill(Row, Col).GetSkillPoint();
        if (num > 5)
        {
            num = 5;
        }
        num--;
        if (num < 0)
        {
            return 0f;
        }
        return skill.State[num];
    }

    /// <summary>
    /// Lays out points by skill index, one byte each, then packs them two per byte. The even index
    /// goes in the high four bits and the odd index in the low four bits, so points 3 and 5 become
    /// 0x35. The result is a fixed 19 bytes, and the loop packs Length/2 pairs.
    /// </summary>
    private byte[] GetCurTechSkillDataToSaveByte()
    {
        ICollection valueCollection = GetBasicSkillMng().GetValueCollection();
        byte[] buffer = new byte[GetBasicSkillMng().GetCount()];
        for (int i = 0; i < buffer.Length; i++)
        {
            buffer[i] = 0;
        }
        foreach (BasicSkill skill in valueCollection)
        {
            Skill skill2 = this.GetCurrentTechTree().GetSkill((uint) skill.Index);
            if (skill2 != null)
            {
                buffer[skill.Index] = (byte) skill2.GetSkillPoint();
            }
        }
        byte[] buffer2 = new byte[0x13];
        for (int j = 0; j < (buffer.Length / 2); j++)
        {
            byte num2 = 0;
            byte num3 = 0;
            if ((j * 2) < buffer.Length)
            {
                num2 = (byte) (buffer[j * 2] << 4);
            }
            if (((j * 2) + 1) < buffer.Length)
            {
                num3 = buffer[(j * 2) + 1];
            }
            buffer2[j] = (byte) (num2 | num3);
        }
        return buffer2;
    }

    /// <summary>
    /// Looks up the tree by the user's current car ID.
    /// </summary>
    public TechTree GetCurrentTechTree()
    {
        return this.GetTechTree(DataMng.m_UserInfo.uiCarID);
    }

    public SKILL_EVENT GetSkillEvent(Skill pSkill)
    {
        BasicSkill skill = m_BasicSkillMng.GetSkill((uint) pSkill.GetSkillIndex());
        return (SKILL_EVENT) skill.Event;
    }

    /// <summary>
    /// Builds a GC_SkillAdd answer locally from the request without touching the tree. btRet is 0
    /// when the cell already has five points, is inactive or is missing. Otherwise btRet is 1, the
    /// point count is raised by one and the user's technical points are lowered by one.
    /// </summary>
    public GS_ST.GC_SkillAdd GetSkillAddPacket(CG_SkillAdd pSkillAdd)
    {
        GS_ST.GC_SkillAdd add = new GS_ST.GC_SkillAdd();
        add.btRow = pSkillAdd.btRow;
        add.btCol = pSkillAdd.btCol;
        add.btSkillIndex = pSkillAdd.btSkillIndex;
        add.uiCarID = pSkillAdd.uiCarID;
        TechTree techTree = this.GetTechTree(add.uiCarID);
        Skill skill = techTree.GetSkill(pSkillAdd.btRow, pSkillAdd.btCol);
        if ((skill != null) && (skill.GetSkillPoint() >= 5))
        {
            add.btRet = 0;
        }
        else if ((skill != null) && skill.IsActive())
        {
            add.btSkillPoint = (byte) (skill.GetSkillPoint() + 1);
            add.btRet = 1;
            add.uiTechnicalPoint = (ushort) (DataMng.m_UserInfo.uiTechnicalPoint - 1);
        }
        else
        {
            add.btRet = 0;
        }
        return add;
    }

    public ESKILL_USE_TYPE GetUseType(uint Skill_Index)
    {
        BasicSkill skill = m_BasicSkillMng.GetSkill(Skill_Index);
        return (ESKILL_USE_TYPE) skill.UseType;
    }

    public ESKILL_USE_TYPE GetUseType(int Row, int Col)
    {
        Skill skill = this.GetCurTechSkill(Row, Col);
        return this.GetUseType((uint) skill.GetSkillIndex());
    }

    /// <summary>
    /// Returns the fire message for the client language; an unknown skill, or a language with no
    /// case, gives an empty string.
    /// </summary>
    public static string GetFireMsg(uint Skill_Index)
    {
        BasicSkill skill = GetBasicSkillMng().GetSkill(Skill_Index);
        if (skill != null)
        {
            switch (ClientMain.LANGUAGETYPE)
            {
                case _LANGUAGETYPE_.en:
                    return skill.FireMsg_en;

                case _LANGUAGETYPE_.jp:
                    return skill.FireMsg_jp;

                case _LANGUAGETYPE_.kr:
                    return skill.FireMsg_kr;

                case _LANGUAGETYPE_.ru:
                    return skill.FireMsg_ru;

                case _LANGUAGETYPE_.de:
                    return skill.FireMsg_de;

                case _LANGUAGETYPE_.it:
                    return skill.FireMsg_it;

                case _LANGUAGETYPE_.es:
                    return skill.FireMsg_es;

                case _LANGUAGETYPE_.cn:
                    return skill.FireMsg_cn;

                case _LANGUAGETYPE_.fr:
                    return skill.FireMsg_fr;
            }
        }
        return string.Empty;
    }

    public static string GetSkillName(uint Skill_Index)
    {
        BasicSkill skill = GetBasicSkillMng().GetSkill(Skill_Index);
        if (skill != null)
        {
            return skill.VName;
        }
        return string.Empty;
    }

    public TechTree GetTechTree(uint CarID)
    {
        return (this.GetDataByIndex(CarID) as TechTree);
    }

    /// <summary>
    /// Sums spent points over every tree held, across all cars.
    /// </summary>
    public int GetTotalSpentedPoint()
    {
        int num = 0;
        foreach (TechTree tree in this.ToArray(typeof(TechTree)) as TechTree[])
        {
            num += tree.GetTotalSpentedPoint();
        }
        return num;
    }

    public bool IsHappen(uint SkillIndex)
    {
        return this.GetCurrentTechTree().IsHappen(SkillIndex);
    }

    /// <summary>
    /// Any positive SelfCheck marks a self skill; UseSelfSkill matches that value against an item
    /// type.
    /// </summary>
    public bool IsSelfSkill(uint SkillIndex)
    {
        return (m_BasicSkillMng.GetSkill(SkillIndex).SelfCheck > 0);
    }

    /// <summary>
    /// Saves the packed point bytes onto the selected car's info when a car is selected.
    /// </summary>
    public void RecordTechInfoToCurCar()
    {
        GS_ST.EfCarInfo selectedCarInfo = DataMng.GetItemMng().GetSelectedCarInfo();
        if (selectedCarInfo != null)
        {
            selectedCarInfo.sSkillInfo = this.GetCurTechSkillDataToSaveByte();
        }
    }

    /// <summary>
    /// Quick race mode fires no event skills. Self skills are skipped here; UseSelfSkill handles
    /// them by item type.
    /// </summary>
    public void UseSkill(SKILL_EVENT Skillevent)
    {
        if (ClientMain.PLAYMODE != _PlayMode_.PLAY_QUICKRACE)
        {
            Skill[] curTechActiveSkillByEvent = this.GetCurTechActiveSkillByEvent(Skillevent);
            for (int i = 0; i < curTechActiveSkillByEvent.Length; i++)
            {
                if (this.IsSelfSkill((uint) curTechActiveSkillByEvent[i].GetSkillIndex()))
                {
                    continue;
                }
                ClientMain.DebugMsg(Skillevent.ToString() + " " + curTechActiveSkillByEvent[i].GetSkillIndex());
                this.UseSkill((uint) curTechActiveSkillByEvent[i].GetSkillIndex());
            }
        }
    }

    /// <summary>
    /// The local car is found through the ready scene's own slot. Returns true only when the chance
    /// roll succeeds and the effect is applied.
    /// </summary>
    private bool UseSkill(uint SkillIndex)
    {
        SceneReady scene = ClientMain.GetScene(ESceneID.EScene_Ready) as SceneReady;
        BoVisualEntity visualEntity = BoVisualEntityManager.GetVisualEntity(scene.GetMySelfSlot());
        if (this.IsHappen(SkillIndex))
        {
            this.ApplySkillToBoCar(visualEntity.GetUserCar().BOCar, SkillIndex);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Tries every matching skill without stopping at the first hit, and returns true if at least
    /// one fired.
    /// </summary>
    public bool UseSelfSkill(ItemType eType)
    {
        Skill[] curTechActiveSkillByItemType = this.GetCurTechActiveSkillByItemType(eType);
        if (curTechActiveSkillByItemType.Length == 0)
        {
            return false;
        }
        bool flag = false;
        foreach (Skill skill in curTechActiveSkillByItemType)
        {
            if (this.UseSkill((uint) skill.GetSkillIndex()))
            {
                ClientMain.DebugMsg("UseSelfSkill: " + skill.GetSkillIndex());
                flag = true;
            }
        }
        return flag;
    }
}
