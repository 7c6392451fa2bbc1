/*
 * Boots the game and walks its loaded tables, checking that their cross-references resolve. Parts
 * are checked against cars, levels against reward rows, and stages against tracks and trees.
 * Achievements are checked against the ChallengeType enum, AI levels against AI rows and cars, and
 * car tech trees against the basic skill list. RaceAILevels supplies two of these tests with the
 * levels races field.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

// The game's data tables, each as DataMng.Init builds its manager at start, against a rule that a job rests on.
// (PackageItem has none: nothing in the game builds its manager or reads the table.)
public class TableTests
{
	// AI levels that join a race: pro race picks 5-16 (SceneProRace EF1 5-9, EF3 10-13, EF5 14-16), career stages name theirs.
	static IEnumerable<int> RaceAILevels()
	{
		// Takes the first three JoinAI entries of each career stage and drops zeros as empty
		// slots.
		IEnumerable<int> career = DataMng.GetCareerMng().GetCareerStagePtr().GetValueCollection()
			.Cast<CareerStageData>().SelectMany(s => s.JoinAI.Take(3)).Where(l => l != 0).Select(l => (int)l);
		// Range(5, 12) yields 5 through 16, and Distinct removes career levels already in that
		// span.
		return Enumerable.Range(5, 12).Concat(career).Distinct();
	}

	[Fact]
	public void MessagesTheCodeFormatsCarryTheirPlaceholders()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		StringTable table = DataMng.m_StringTable;
		// A message without {0} drops the argument, so "#0" is missing; one that uses {1} or
		// higher throws instead.
		Assert.Contains("#0", string.Format(table.GetMsgString("GUI_SKILL_OPENCONDITION_0"), "#0"));
		Assert.Contains("#0", string.Format(table.GetMsgString("GUI_SKILL_OPENCONDITION_1"), "#0"));
		string sell = string.Format(table.GetMsgString("GUI_GARAGE_SELL_MSG_5"), "#0", "#1");
		Assert.Contains("#0", sell);
		Assert.Contains("#1", sell);
	}

	[Fact]
	public void EachPartFitsTheCarItsNameBeginsWith()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		ItemMng items = DataMng.GetItemMng();
		foreach (ItemMng.ItemData item in items.GetAllItemList().GetValueCollection())
		{
			ItemMng.ITEMTYPE type = (ItemMng.ITEMTYPE)item.ItemType;
			if (type == ItemMng.ITEMTYPE.IT_CAR_PART || type == ItemMng.ITEMTYPE.IT_DECAL)
				Assert.Contains((ushort)items.GetIndexByName(item.Name.Split('_')[0]), item.ToApplyCarIndex);
			if (type == ItemMng.ITEMTYPE.IT_CAR_PART || type == ItemMng.ITEMTYPE.IT_STICKER || type == ItemMng.ITEMTYPE.IT_CHIPSET)
				Assert.True(items.GetAttachedPart(item.Index) != ItemMng.ATTACHEDPART.ATTACH_NONE, item.Name);
		}
	}

	[Fact]
	public void EveryLevelUpToTheMaxHasItsRow()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		LevelUpReword table = DataMng.GetLevelUpReword();
		// Checks each level from 1 through the maximum inclusive; every row's Level must equal the
		// key it was fetched by.
		for (uint level = 1; level <= table.GetMaxLevel(); ++level)
			Assert.Equal((int)level, table.GetData(level).Level);
	}

	[Fact]
	public void EveryRaceRewardTypePaysFourRanks()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		foreach (Race_RewordNum type in System.Enum.GetValues(typeof(Race_RewordNum)))
		{
			// Race_Type_None is skipped because it has no reward row.
			if (type == Race_RewordNum.Race_Type_None)
				continue;
			Race_RewordData row = DataMng.GetRaceReword().GetData((uint)type);
			Assert.Equal(4, row.Exp.Length);
			Assert.Equal(4, row.GP.Length);
		}
	}

	[Fact]
	public void EachTrackFindsItsMapPicture()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		// Keeps the third underscore-separated field of each picture name, so "a_b_c" yields "c";
		// names with fewer fields are skipped.
		string[] maps = Resources.LoadAll("GUI/TrackMap").Select(m => m.name.Split('_')).Where(s => s.Length > 2).Select(s => s[2]).ToArray();
		foreach (TrackInfo track in DataMng.GetTrackList().GetValueCollection())
			Assert.Contains(track.LevelName.Split('_')[1], maps);
	}

	[Fact]
	public void EveryCareerTreeLinksStagesThatExist()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		CareerTree trees = DataMng.GetCareerMng().GetCareerTreePtr();
		// Tree 1 must exist.
		Assert.NotNull(trees.GetCareerTreeData(1));
		foreach (CareerTreeData tree in trees.GetAllTreeData())
		{
			CareerStageData[] stages = trees.GetLinkedCSD(tree.Index);
			Assert.NotEmpty(stages);
			// Every linked entry must resolve to a stage.
			Assert.DoesNotContain(null, stages);
		}
	}

	[Fact]
	public void EveryCareerStageRacesOnAListedTrack()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		foreach (CareerStageData stage in DataMng.GetCareerMng().GetCareerStagePtr().GetValueCollection())
			Assert.NotNull(DataMng.GetTrackList().GetTrackInfo((int)stage.TrackIndex));
	}

	[Fact]
	public void EachAchievementChecksTheChallengeItNames()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		foreach (AchivementData achivement in DataMng.GetAchiveMng().GetAchivementDataArray())
			Assert.Equal(achivement.ChallengeType, ((ChallengeType)achivement.CTypeNum).ToString());
	}

	[Fact]
	public void EveryAILevelThatRacesHasItsLevelRow()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		// quick race fields its AI at level 1 (SceneQuickRace)
		foreach (int level in RaceAILevels().Append(1))
			Assert.True(DataMng.GetAILevelTable().GetLevelData((uint)level) != null, "level " + level);
	}

	[Fact]
	public void AnAIOfEachRaceLevelFindsItsCar()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		foreach (int level in RaceAILevels())
			for (int pick = 1; pick <= 20; ++pick)
			{
				// The AI row id is (28 - level) * 20 + pick, so level 5 pick 1 gives 461 and level
				// 16 pick 20 gives 260.
				AIData ai = DataMng.GetAIList().GetAIData((uint)((28 - level) * 20 + pick));
				Assert.True(ai != null, "level " + level + " pick " + pick);
				// The AI's car number must map to a car type whose game objects load.
				Assert.NotNull(BoResourceManager.GetCarGameObjectArray(BoResourceManager.GetCarType((uint)ai.car)));
			}
	}

	[Fact]
	public void EverySkillTheTechScreenListsHasItsTooltips()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		BasicSkillMng skills = TechTreeMng.GetBasicSkillMng();
		for (uint i = 0; i < skills.GetCount(); ++i)
		{
			Assert.NotNull(skills.GetSkill(i));
			// Points run from 0 through MAX_POINT inclusive, and each one needs a non-empty
			// tooltip.
			for (int point = 0; point <= Skill.MAX_POINT; ++point)
				Assert.False(string.IsNullOrEmpty(skills.GetToolTipMsg(i, point)), "skill " + i + " point " + point);
		}
	}

	[Fact]
	public void EachCarHasItsFourTechTreeRowsOfKnownSkills()
	{
		if (GameHost.Isolate()) return;
		GameHost.Boot();
		// Lists every car item, ignoring the selected-car and equip-level filters.
		foreach (ItemMng.ItemData car in DataMng.GetItemMng().GetItemListByCondition(ItemMng.IGNORE_SELECTED_CAR, ItemMng.IGNORE_EQUIP_LEVEL, ItemMng.ITEMTYPE.IT_CAR))
		{
			TechTree tree = TechTreeMng.GetBTTMng().GetTechTree(car.Index);
			Assert.True(tree != null, car.Name);
			for (int row = 0; row < TechTree.MAX_ROW; ++row)
			{
				for (int col = 0; col < TechTree.MAX_COL; ++col)
					if (!tree.GetSkill(row, col).IsEmpty())
						Assert.NotNull(TechTreeMng.GetBasicSkillMng().GetSkill((uint)tree.GetSkill(row, col).GetSkillIndex()));
			}
		}
	}
}
