/*
 * Plain record pairing a car type, parts type and parts index with a resource GameObject and its
 * WWW handle.
 */
using UnityEngine;

public class BoVisualPartsAssetBundle
{
	public EnumCarGameObjectType	m_eAppliedCarType;
	public EnumCarPartsType			m_ePartsType = EnumCarPartsType.CAR_PARTS_TYPE_NONE;
	public uint						m_uPartsIndex;
	public GameObject				m_pResourceGameObject;
	public WWW						m_pWWW;
}
