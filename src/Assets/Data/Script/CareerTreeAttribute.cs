//--------------------------------------------//
//  Career Tree Attribute (CareerTreeData.TreeAttribute)
//--------------------------------------------//

public enum CareerTreeAttribute
{
	Attribute_Normal	= (int)eTreeAttribute.TreeAttri_Normal,
	Attribute_Final		= (int)eTreeAttribute.TreeAttri_Special,	// 아이폰, 안드로이드, 윈도우에서는 읽지 않는 트리
}
