/*
 * Applies numbered skill effects to one bound BOCar, each Skill method changing a gauge, limit,
 * friction or shock state on that car. BindCar must run first, because every Skill method except
 * the empty Skill_17 dereferences boCar. All Skill methods share one signature; SkillIndex, Row
 * and Col are never read, StateValue is the usual amount, and only Skill_11 and Skill_24 also read
 * Snd_StateValue.
 */
using UnityEngine;
using System;

/// <summary>
/// 샌프란시스코 라이더 3D. 차의 스킬 함수들을 처리해 주는 주 클래스. 26개의 함수를 가지고 있다.
/// </summary>
public class SkillFunc
{
	/// <summary>
	/// Stays null until BindCar is called; every skill writes through this one reference.
	/// </summary>
	private BOCar boCar = null;

	public void BindCar(BOCar car)
	{
		boCar = car;
	}

	public void Skill_01(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		// Plain assignment, so a second call replaces the earlier extra value instead of adding to
		// it.
		boCar.HyperBoosterGageExtraAdd = StateValue;
	}

	public void Skill_02(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		boCar.AddHyperBoosterGage(StateValue);
	}
   
	public void Skill_03(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		boCar.AddHyperBoosterGage(StateValue);
	}

	public void Skill_04(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		// 보드 연비절감(오버드라이브의 제공 게이지량이 차이나는 요소).
		boCar.AddHyperBoosterGage((10f * StateValue) * 0.01f);
	}

	public void Skill_05(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		// Fixed amount; StateValue is ignored here and in Skill_25.
		boCar.AddHyperBoosterGage(10f);
	}

	public void Skill_06(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		// 엔진성능강화(엔진과열을 제외한 노말부스터 게이지 rpm의 제공 게이지량이 차이나는 요소).
		boCar.MaxNormalBoosterGage = 100f * (1 + StateValue * 0.01f);
	}

	public void Skill_07(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		// 엔진과열 안전장치(엔진과열에 걸리는데 필요한 시간계산이 차이나는 요소).
		boCar.OverHeatingTime += StateValue;
	}

	public void Skill_08(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		// 엔진냉각수 플러스(엔진과열의 회복력 차이).
		boCar.DelayHeatUp(StateValue);
	}

	public void Skill_09(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		// 엔진과열 방지(발동지연시간 계산에서 차이).
		boCar.DelayHeatUp(StateValue);
	}

	public void Skill_10(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		// The amount is a percent of the car's current normalBoosterGageDec, e.g. 2 with
		// StateValue 25 gives 0.5.
		boCar.AddNormalBoosterDec(boCar.normalBoosterGageDec * StateValue * 0.01f);
	}

	public void Skill_11(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		// 오버드라이브 연비절감.
		boCar.ReduceHyperBoosterDec(Snd_StateValue, boCar.hyperBoosterGageDec * StateValue * 0.01f);
	}

	public void Skill_12(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		boCar.AddHyperBoosterGage(StateValue);
	}

     
	public void Skill_13(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		// 즉시변신(변신에 필요한 게이지 차이).
		boCar.QuickTransformation(StateValue);
	}

	public void Skill_14(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		// 무한변신(오버드라이브 유지시간에 차이).
		boCar.AddHyperBoosterGage(StateValue);
	}

	public void Skill_15(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		boCar.ReduceEMPShock(StateValue);
	}

	public void Skill_16(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		// EMP실드설치 효과의 제거.
		boCar.RemoveEMPShock();
	}

	public void Skill_17(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
	}

	public void Skill_18(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		// 블랙실드설치 효과의 제거.
		boCar.RemoveBlackShock();
	}

	public void Skill_19(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		// Passes the gap between the hyper and normal maximum limit speeds, e.g. 300 - 250 = 50,
		// with StateValue.
		boCar.AddNormalBoosterLimitSpeed(boCar.hyperMaxLimitSpeed - boCar.normalMaxLimitSpeed, StateValue);
	}

	public void Skill_20(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		// StateValue is a percent turned into a fraction (15 gives 0.15); Skill_21 and Skill_22 do
		// the same for other booster states.
		boCar.ReduceFriction(BOOSTER_STATE.BS_IDLE, StateValue * 0.01f);
	}

	public void Skill_21(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		boCar.ReduceFriction(BOOSTER_STATE.BS_NORMAL_ON, StateValue * 0.01f);
	}

	public void Skill_22(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		boCar.ReduceFriction(BOOSTER_STATE.BS_HYPER_FIRE, StateValue * 0.01f);
	}

	public void Skill_23(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		boCar.ReduceRespawnTime(StateValue);
	}

	public void Skill_24(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		boCar.AddLimitSpeed(StateValue, Snd_StateValue);
	}

	public void Skill_25(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		boCar.AddHyperBoosterGage(100.0f);
	}

	public void SKill_26(uint SkillIndex, Int32 Row, Int32 Col, float StateValue, float Snd_StateValue)
	{
		// Uses none of its parameters.
		boCar.PursuitTarget();
	}
}
