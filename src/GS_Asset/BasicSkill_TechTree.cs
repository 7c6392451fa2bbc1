/*
 * Describes one tech-tree entry: an Index plus twenty stat strings. Each string defaults to empty,
 * so an unset column reads as an empty string rather than null.
 */
using System;
using UnityEngine;

public class BasicTechTree
{
	public uint 		Index;
	public String		Stat_1 = String.Empty;
	public String		Stat_2 = String.Empty;
	public String		Stat_3 = String.Empty;
	public String		Stat_4 = String.Empty;
	public String		Stat_5 = String.Empty;
	public String		Stat_6 = String.Empty;
	public String		Stat_7 = String.Empty;
	public String		Stat_8 = String.Empty;
	public String		Stat_9 = String.Empty;
	public String		Stat_10 = String.Empty;
	public String		Stat_11 = String.Empty;
	public String		Stat_12 = String.Empty;
	public String		Stat_13 = String.Empty;
	public String		Stat_14 = String.Empty;
	public String		Stat_15 = String.Empty;
	public String		Stat_16 = String.Empty;
	public String		Stat_17 = String.Empty;
	public String		Stat_18 = String.Empty;
	public String		Stat_19 = String.Empty;
	public String		Stat_20 = String.Empty;
	
	/// <summary>
	/// Its twenty slots start null, and nothing in this class copies Stat_1 to Stat_20 into them.
	/// </summary>
	public String[]  Stat = new String[20];
}
