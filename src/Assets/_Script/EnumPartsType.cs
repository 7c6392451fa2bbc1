//-----------------------------------------------
// BoUserCarVisualInfo.m_uPartsIndexArray (12칸) 의 인덱스. EnumCarPartsType 과 같은 순서
//-----------------------------------------------
public enum EnumPartsType
{
	/// <summary>
	/// Each value is cast from EnumCarPartsType, so renumbering that enum moves these indices too.
	/// </summary>
	PARTS_BODY			= (int)EnumCarPartsType.CAR_PARTS_TYPE_BODY,
	/// <summary>
	/// The four wheel entries follow the front-left, front-right, rear-left, rear-right order of
	/// their sources.
	/// </summary>
	PARTS_WHEEL			= (int)EnumCarPartsType.CAR_PARTS_TYPE_FRONT_LEFT_WHEEL,
	PARTS_WHEEL_2		= (int)EnumCarPartsType.CAR_PARTS_TYPE_FRONT_RIGHT_WHEEL,
	PARTS_WHEEL_3		= (int)EnumCarPartsType.CAR_PARTS_TYPE_REAR_LEFT_WHEEL,
	PARTS_WHEEL_4		= (int)EnumCarPartsType.CAR_PARTS_TYPE_REAR_RIGHT_WHEEL,
	PARTS_WING			= (int)EnumCarPartsType.CAR_PARTS_TYPE_WING,
	/// <summary>
	/// PARTS_WING_2 and PARTS_WING_3 take the left and right wing values, and PARTS_WING takes the
	/// plain wing value.
	/// </summary>
	PARTS_WING_2		= (int)EnumCarPartsType.CAR_PARTS_TYPE_WING_LEFT,
	PARTS_WING_3		= (int)EnumCarPartsType.CAR_PARTS_TYPE_WING_RIGHT,
	PARTS_BUMPER_FRONT	= (int)EnumCarPartsType.CAR_PARTS_TYPE_FRONT,
	PARTS_BUMPER_REAR	= (int)EnumCarPartsType.CAR_PARTS_TYPE_BACK,
	PARTS_SIDE			= (int)EnumCarPartsType.CAR_PARTS_TYPE_SIDE,
	PARTS_TIRE			= (int)EnumCarPartsType.CAR_PARTS_TYPE_TIRE,
}

//-----------------------------------------------
// 스티커 배열(4칸) 의 인덱스 : EfExternalInfo.uiSticker1 ~ 4 순서
//-----------------------------------------------
public enum EnumStickerType
{
	/// <summary>
	/// Implicit values run from 0, so STICKER_ARROW_LEFT is 3.
	/// </summary>
	STICKER_PLATE,
	STICKER_TOP,
	STICKER_ARROW_RIGHT,
	STICKER_ARROW_LEFT,
}
