/*
 * Holds one career tree node's medal counts, activity flag and three linked stage indexes, and
 * derives from the counts the node's medal points, clear state and best prize.
 */
using System;
using System.Xml.Serialization;
using GS_ST;
using UnityEngine;

//--------------------------------------------//
//  Career Tree
//--------------------------------------------//

public class CareerTreeData
{
	public uint Index;
	public string TreeName;
	public byte TreeType;	
	public bool bActive;
	public ushort GoldNum;
	public ushort SilverNum;
	public ushort CopperNum;
	public int TreeAttribute;
	/// <summary>
	/// Three stage indexes, matching the sub-index range 0 to 2 that CareerMng walks through.
	/// </summary>
	public uint[] LinkedStage = new uint[3];
	
	public CareerTreeType GetTreeType()
	{
		return (CareerTreeType)TreeType;
	} 
	
	/// <summary>
	/// Gold is worth 100, silver 75 and copper 50: one gold and two coppers give 200. TreeType 2
	/// always yields 0.
	/// </summary>
	public int GetMedalPoint()
	{
		if (TreeType == 2)
		{	//그랑프리이면..
			return 0;
		}
		return ( (GoldNum*100 + SilverNum*75 + CopperNum*50) );
	}
	
	/// <summary>
	/// Any medal of any tier counts as cleared.
	/// </summary>
	public bool IsClear()
	{
		if (GoldNum > 0 || SilverNum > 0 || CopperNum > 0)
		{
			return true;
		}
		return false;
	}
	
	public bool IsActive()
	{
		return bActive;
	}
	
	/// <summary>
	/// Reports the best tier held, checking gold first, then silver, then copper.
	/// </summary>
	public eCareerPrizeType GetPrize()
	{
		if (GoldNum > 0)
		{
			return eCareerPrizeType.Prize_GOLD;
		}
		else if (SilverNum > 0)
		{
			return eCareerPrizeType.Prize_SILVER;
		}
		else if (CopperNum > 0)
		{
			return eCareerPrizeType.Prize_Copper;
		}
		return eCareerPrizeType.Prize_None;
	}
}
