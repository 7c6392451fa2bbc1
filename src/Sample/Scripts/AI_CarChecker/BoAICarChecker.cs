/*
 * At start-up, builds and immediately destroys an AI car for each entry of the AI list, so every
 * listed car and part combination is created once. Each entry's parts are packed into the
 * eight-slot index array that BoUserCarVisualInfo.Initialize takes.
 */
using System;

using UnityEngine;

[AddComponentMenu("Starter/BoAICarChecker")]
public class BoAICarChecker : MonoBehaviour
{
    public BoAICarChecker() 
    {
    }

    void Start()
    {
        BoResourceManager.Initialize(true);

        AI_ListMng pAIList = new AI_ListMng();
        UInt32[] BumperIndaxArray = new UInt32[8];
        Debug.Log("Count : " + pAIList.GetCount());
        for (UInt32 i = 0; i < pAIList.GetCount(); ++i)
        {

            // Entries are fetched by index 1 to GetCount(), so the list's indexes are expected to
            // run from 1 without gaps.
            AIListData pInfoAIList = pAIList.GetData(i + 1);
            Debug.Log("CurrentIndex : " + (i + 1));

            string strCarModel = "Test" + (i + 1);

            // Slots 0 and 7 stay 0 and the wheel index fills both 1 and 2.
            BumperIndaxArray[0] = (UInt32)0;
            BumperIndaxArray[1] = (UInt32)pInfoAIList.wheel;
            BumperIndaxArray[2] = (UInt32)pInfoAIList.wheel;
            BumperIndaxArray[3] = (UInt32)pInfoAIList.wing;
            BumperIndaxArray[4] = (UInt32)pInfoAIList.frontbumper;
            BumperIndaxArray[5] = (UInt32)pInfoAIList.rearbumper;
            BumperIndaxArray[6] = (UInt32)pInfoAIList.sideskirt;
            BumperIndaxArray[7] = (UInt32)0;

            BoVisualEntity pVisualEntity = new BoVisualEntity();
            BoUserCarVisualInfo pInfo = new BoUserCarVisualInfo();

            pInfo.m_eCarType = (EnumCarGameObjectType)pInfoAIList.car;
            pInfo.Initialize(BumperIndaxArray);

            pVisualEntity.CreateUserCar(CAR_TYPE.CT_AICAR, ref strCarModel, ref pInfo, 0, true);

            DestroyImmediate(pVisualEntity.GetCarGameObject());
        }
    }
}
