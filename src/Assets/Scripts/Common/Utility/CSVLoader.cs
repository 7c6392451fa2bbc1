/*
 * Loads the AI car list from a text asset under Resources when constructed and reads it into a
 * UnityTable. Each row becomes an AIListData record, which is stored in the inherited ResMng store
 * under its index field, the key GetData looks up.
 */
using System;
using System.IO;
using UnityEngine;


public class AIListData
{
    public int index;
    public string name;
    public int grade;
	public int car;
	public int frontbumper;
	public int rearbumper;
	public int sideskirt;
	public int wing;
	public int wheel;
}

public class AI_ListMng : ResMng
{
 	public AI_ListMng()
	{
		ParseDataTableSkillList();
	}

	private const string m_FileName = "ItemData/XML/AI_List";

	public AIListData GetData( uint Index )
	{
		return GetDataByIndex( Index ) as AIListData;
	}

	void ParseDataTableSkillList()
	{
		UnityTable table = new UnityTable();

		Debug.Log( m_FileName );
		TextAsset resource = (TextAsset)Resources.Load( m_FileName );
		StringReader sr = new StringReader(resource.text);
		table.ReadFile( sr );

		MakeData( table );
	}

	void MakeData( UnityTable oTable )
	{
		AIListData [] Array = WinUtil.UTableToST<AIListData>( oTable );

		foreach( AIListData rec in Array )
		{
			Add( (uint)rec.index, rec );
		}
	}
}
