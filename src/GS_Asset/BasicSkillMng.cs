/*
 * Loads the skill table once, in the constructor, from a TextAsset under Resources. Each row
 * becomes a BasicSkill, registered by its Index in the inherited ResMng store. GetSkill looks
 * skills up, and GetToolTipMsg builds the tooltip for a skill at a skill point: it picks the
 * current language's strings and formats that level's values into them.
 */
using UnityEngine;
using System;
using System.IO;

public class BasicSkillMng : ResMng
{
	//===================                   =====================================
	//===================   Member Variable   =====================================
	//===================                   =====================================		
	private const string	m_strSkillListFName		= "ItemData/XML/BasicSkill";
	
	public BasicSkillMng()
	{
		// Parsing runs at construction, so the asset must already be in Resources. Resources.Load
		// returns null for a missing asset, and reading its text then throws.
		ParseDataTableSkillList();	
	}	
	
	public BasicSkill GetSkill(uint SkillIndex)
	{
		return GetDataByIndex(SkillIndex) as BasicSkill;
	}

	/// <summary>
	/// SPoint 0 returns the default text. SPoint 1 to 5 picks a level at array index SPoint-1; for
	/// example, SPoint 3 reads State[2], which came from State_3. A language outside the switch
	/// leaves both strings empty.
	/// </summary>
	public string GetToolTipMsg(uint Index, int SPoint)
	{		
		String Msg = String.Empty;
		BasicSkill Skill = GetSkill(Index);
		
		if(SPoint > 5) {
			ClientMain.ErrorMsg("GetToolTipMsg Error Spoint : " + SPoint);
			return Msg;
		}
		
		if(Index < 0 || Index > GetCount()) {
			ClientMain.ErrorMsg("GetToolTipMsg Error Index : " + Index);
			return Msg;		
		}
		
		String Default_Msg	= String.Empty;
		String TempMsg 		= String.Empty;
		switch(ClientMain.LANGUAGETYPE)
		{
		    case _LANGUAGETYPE_.en :
				TempMsg = Skill.Msg_en;
				Default_Msg = Skill.DefaultMsg_en;
			break;
    		case _LANGUAGETYPE_.jp :    			
				TempMsg = Skill.Msg_jp;
				Default_Msg = Skill.DefaultMsg_jp;
			break;
		   	case _LANGUAGETYPE_.kr :		   		
				TempMsg = Skill.Msg_kr;
				Default_Msg = Skill.DefaultMsg_kr;
				break;
			case _LANGUAGETYPE_.ru :			
				TempMsg = Skill.Msg_ru;
				Default_Msg = Skill.DefaultMsg_ru;
				break;
			case _LANGUAGETYPE_.de :
				TempMsg = Skill.Msg_de;
				Default_Msg = Skill.DefaultMsg_de;
				break;
			case _LANGUAGETYPE_.it :
				TempMsg = Skill.Msg_it;	
				Default_Msg = Skill.DefaultMsg_it;
				break;
			case _LANGUAGETYPE_.es :
				TempMsg = Skill.Msg_es;
				Default_Msg = Skill.DefaultMsg_es;
				break;
			case _LANGUAGETYPE_.cn :
				TempMsg = Skill.Msg_cn;
				Default_Msg = Skill.DefaultMsg_cn;
				break;
			case _LANGUAGETYPE_.fr :
				TempMsg = Skill.Msg_fr;	
				Default_Msg = Skill.DefaultMsg_fr;
				break;
		}
		
		if(SPoint == 0)
		{
			return Default_Msg;
		}
		
		if(SPoint >= 1) 
			SPoint--;			
		
		// ArguNum fixes the placeholder order: 1 gives {0}=State; 2 gives {0}=Chance and
		// {1}=State; 3 gives {0}=Snd_State and {1}=State; 4 gives {0}=Chance. Any other value
		// returns an empty string.
		if(Skill.ArguNum == 1)
			Msg = String.Format(TempMsg, Skill.State[SPoint]);
		else if(Skill.ArguNum == 2)
			Msg = String.Format(TempMsg, Skill.Chance[SPoint], Skill.State[SPoint]);
		else if(Skill.ArguNum == 3)
			Msg = String.Format(TempMsg, Skill.Snd_State[SPoint], Skill.State[SPoint]);
		else if(Skill.ArguNum == 4)
			Msg = String.Format(TempMsg, Skill.Chance[SPoint]);
					
		return Msg;
	}
	
	/// <summary>
	/// Reads the whole asset text into a UnityTable, then hands it to MakeData. The path has no
	/// extension, as Resources.Load expects.
	/// </summary>
	private void ParseDataTableSkillList()
	{
		UnityTable UTable 		= new UnityTable();
		TextAsset GsTextAsset	= (TextAsset)Resources.Load(m_strSkillListFName);		
		
		StringReader strReader 	= new StringReader(GsTextAsset.text);			
		UTable.ReadFile(strReader);	
		
		MakeData(UTable);
	}
	
	private void MakeData(UnityTable oTable)
	{
		// WinUtil.UTableToST maps rows to BasicSkill fields. The numbered fields are then copied
		// into the arrays that GetToolTipMsg indexes.
		BasicSkill[] ArSkill = WinUtil.UTableToST<BasicSkill>(oTable);
		
		foreach(BasicSkill eachInfo in ArSkill)
		{
			eachInfo.State[0]		= eachInfo.State_1;
			eachInfo.State[1]		= eachInfo.State_2;
			eachInfo.State[2]		= eachInfo.State_3;
			eachInfo.State[3]		= eachInfo.State_4;
			eachInfo.State[4]		= eachInfo.State_5;
			
			eachInfo.Chance[0]		= eachInfo.Chance_1;
			eachInfo.Chance[1]		= eachInfo.Chance_2;
			eachInfo.Chance[2]		= eachInfo.Chance_3;
			eachInfo.Chance[3]		= eachInfo.Chance_4;
			eachInfo.Chance[4]		= eachInfo.Chance_5;
			
			eachInfo.Snd_State[0]	= eachInfo.Snd_State_1;
			eachInfo.Snd_State[1]	= eachInfo.Snd_State_2;
			eachInfo.Snd_State[2]	= eachInfo.Snd_State_3;
			eachInfo.Snd_State[3]	= eachInfo.Snd_State_4;
			eachInfo.Snd_State[4]	= eachInfo.Snd_State_5;
			
			// Keyed by the row's Index cast to uint, the same key GetSkill passes to
			// GetDataByIndex.
			Add((uint)eachInfo.Index, eachInfo);
		}
	}
}
