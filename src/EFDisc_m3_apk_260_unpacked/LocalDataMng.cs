/// <summary>
/// Owns the saved user data. Construction loads each section or writes its defaults.
/// </summary>
public class LocalDataMng
{
    LocalUserData m_LocalUserData;
    public LocalDataMng()
    {
        CreateLocalUserData();
    }

    // 최초 사용자
    public static bool m_bFirstUser = false;

    //차후 Version에 따라 LocalUserInfo개수를 늘려준다.
    //1.3버전
    void CreateLocalUserData()
    {
        // An existing instance is kept, and only a missing one is created.
        if (m_LocalUserData == null)
            m_LocalUserData = new LocalUserData_V1_3();

        //소스 수정시에 Default값을 넣어 준다.
        //유저정보가 저장되어있지 않을시 초기 유저정보 저장
        if (m_LocalUserData.ReadUserInfo() == false)
        {
            //최초 유저 설정
            m_bFirstUser = true;

           //초기값 설정
            DataMng.m_UserInfo.uiCash = 100;
            DataMng.m_UserInfo.iBM = 300;

           //디스크에 저장
            m_LocalUserData.SaveUserInfo();
            
        }

        //최초 지점
        //커리어진행상황이 저장되어 있지 않을시 초기 진행상황정보 저장
        if (m_LocalUserData.ReadCareerInfo() == false)
        {
            // Each section is read and defaulted independently, so one missing section does not
            // reset the others.
            m_LocalUserData.SaveCareerInfo();
        }

        //차량이 저장되어 있지 않을시 초기 차량정보 저장
        if (m_LocalUserData.ReadCarInfo() == false)
        {
            m_LocalUserData.SaveCarInfo();
        }

        //아이템이 저장되어 있지 않을시 초기 아이템정보 저장
        if (m_LocalUserData.ReadItemInfo() == false)
        {
            m_LocalUserData.SaveItemInfo();
        }

        //업적정보가 저장되어 있지 않을시 초기 업적정보 저장
        if (m_LocalUserData.ReadAchiveMent() == false)
        {
            m_LocalUserData.SaveAchiveMent();
        }

        //타임어택 기록이 저장되어 있지 않을시 초기 타임어택 기록 저장
        if (m_LocalUserData.ReadTimeAttackRecord() == false)
        {
            m_LocalUserData.SaveTimeAttackRecord();
        }
    }


    /// <summary>
    /// Writes four sections; achievements and time attack records are not saved here.
    /// </summary>
    public void SaveUserData()
    {
        m_LocalUserData.SaveUserInfo();     //유저정보 저장
        m_LocalUserData.SaveCareerInfo();   //커리어진행상황정보 저장
        m_LocalUserData.SaveCarInfo();      //차량정보 저장
        m_LocalUserData.SaveItemInfo();
        ClientMain.DebugMsg("SaveUserData....");
    }

    public LocalUserData GetLocalUserData()
    {
        return m_LocalUserData;
    }
}

public class TimeAttackRecord
{
    public int[] RecordArray;

    public TimeAttackRecord()
    {
        // Holds a fixed 100 record slots, all starting at 0.
        RecordArray = new int[100];
    }
}
