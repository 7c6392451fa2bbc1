/*
 * Holds one skill's row from the skill table. The numbered State, Chance and Snd_State fields take
 * the table's columns, and the per-language Msg, FireMsg and DefaultMsg strings hold tooltip text.
 * BasicSkillMng copies the numbered fields into the five-slot arrays so a level's value can be
 * picked by index, and ArguNum chooses which values go into the message.
 */
using System;
using UnityEngine;

public class BasicSkill
{
	public int			Index;
	public String		Name;
	public String		VName;
	public String		IconName;
	
	public float 		State_1;
	public float 		State_2;
	public float 		State_3;
	public float 		State_4;
	public float 		State_5;
	public float 		Chance_1;
	public float 		Chance_2;
	public float 		Chance_3;
	public float 		Chance_4;
	public float 		Chance_5;
	public float 		Snd_State_1;
	public float 		Snd_State_2;
	public float 		Snd_State_3;
	public float 		Snd_State_4;
	public float 		Snd_State_5;
	
	public String		Msg_en;
	public String		Msg_jp;
	public String		Msg_kr;
	public String		Msg_ru;
	public String		Msg_de;
	public String		Msg_it;
	public String		Msg_es;
	public String		Msg_cn;
	public String		Msg_fr;
	
	public String 		FireMsg_en;
	public String 		FireMsg_jp;
	public String 		FireMsg_kr;
	public String 		FireMsg_ru;
	public String 		FireMsg_de;
	public String 		FireMsg_it;
	public String 		FireMsg_es;
	public String 		FireMsg_cn;
	public String 		FireMsg_fr;
	
	public String		DefaultMsg_en;
	public String		DefaultMsg_jp;
	public String		DefaultMsg_kr;
	public String		DefaultMsg_ru;
	public String		DefaultMsg_de;
	public String		DefaultMsg_it;
	public String		DefaultMsg_es;
	public String		DefaultMsg_cn;
	public String		DefaultMsg_fr;
	
	public int			ArguNum;
	public int 			Event;
	public int 			UseType;
	public int 			SelfCheck;
	
	/// <summary>
	/// Slot n-1 mirrors field _n, so State[0] holds State_1. The arrays stay zero until
	/// BasicSkillMng.MakeData fills them.
	/// </summary>
	public float[]		State 		= new float[5];
	public float[]		Chance 		= new float[5];
	public float[]		Snd_State 	= new float[5];
}
