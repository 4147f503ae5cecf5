/*
 * Builds and serves a table of face entries per motion. m_tbl_faceNum gives how many face entries
 * each of the 54 motions has, and InitFaceTable allocates the static m_tbl from it, fills every
 * entry with nikkori_01 and fream -1, and then overrides chosen motions. The getters read m_tbl
 * for the instance's m_type and guard the motion and entry indexes, returning defaults or null
 * instead of throwing on bad indexes. InitFaceTable must run before any getter, since m_tbl stays
 * null until then.
 */
using UnityEngine;

public class PelsanexMotionFaceTbl {
    
    /// <summary>
    /// Row of m_tbl that the getters read; SetType accepts only 0.
    /// </summary>
    private int m_type;

    /// <summary>
    /// Static, so every instance shares it, and each InitFaceTable call replaces it for all of
    /// them.
    /// </summary>
    public static elreria.sFaceDataList[] m_tbl;

    /// <summary>
    /// One row per type and one column per motion number. Each value is the length given to that
    /// motion's faceData array, 1 or 2 here, and the row must hold at least motion_num values.
    /// </summary>
    private int[,] m_tbl_faceNum = new int[,]{
            {
1,    //0     sutando                 defo
1,    //1     defaMane                d
1,    //2     d2it                    i
1,    //3     diit                    i
1,    //4     d2sutando               d
1,    //5     diidance                i
2,    //6     d2gutto
1,    //7     d2hishi
1,    //8     presentYoroshikune
1,    //9     d2gatsuteru
1,    //10    d2kanmoshi
2,    //11    d2passhon
1,    //12    diganbaru
2,    //13    dinotautorial
1,    //14    dikimokote
1,    //15    d2kimokote
2,    //16    d2geneki
1,    //17    diotagatsuki
1,    //18    diyaruki
2,    //19    dikirakirasuru
1,    //20    d2saikin
1,    //21    d2ikerunaikatsu
1,    //22    d2kureyahutakutaishouta
1,    //23    diyomosamu
1,    //24    diyoutuubutyu
1,    //25    diyoninuwaroi
1,    //26    d2myawan
1,    //27    nyosensei
1,    //28    dipoka
1,    //29    dioro
1,    //30    dikenou
1,    //31    d2omanae
1,    //32    d2yabehyokopi
1,    //33    d2siiiri
1,    //34    d2iyaaharahaze
1,    //35    span
1,    //36    dinonnai
1,    //37    dishoutu
1,    //38    diseisoukana
1,    //39    d2kirato
2,    //40    d2nadenade
2,    //41    dimaru
1,    //42    d2iikao
1,    //43    presentsuteki
1,    //44    shifuku
1,    //45    d2chukei
1,    //46    d2seikai
2,    //47    d2wakuwaku
1,    //48    d2daimonji
1,    //49    presentiiyo
1,    //50    dijiiin
1,    //51    ntwohem
1,    //52    ntwohen
1,    //53    ntwonnai
        },
        };

    public void InitFaceTable()
    {
        m_type = 0;
        
        // These sizes must match the dimensions of m_tbl_faceNum and the 54 used in the getters'
        // range checks.
        const int type_num = 1;
        const int motion_num = 54;
        
        m_tbl = new elreria.sFaceDataList[type_num];
        
        for(int typeNo = 0; typeNo < type_num; ++typeNo)
        {
            m_tbl[typeNo].faceDataArry = new elreria.sFaceDataArry[motion_num];
            for(int motionNo = 0; motionNo < motion_num; ++motionNo)
            {
                // Every entry first gets nikkori_01 and fream -1, so any motion without an
                // override below keeps that face.
                m_tbl[typeNo].faceDataArry[motionNo].faceData = new elreria.sFaceData[m_tbl_faceNum[typeNo,motionNo]];
                for(int faceNo = 0; faceNo < m_tbl_faceNum[typeNo,motionNo]; ++faceNo)
                {
                    m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.nikkori_01;
                    m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].fream = -1.0f;
                }
            }
        }
        
   
        // The overrides run inside the face loop. For a one-entry motion they change its single
        // entry; for a two-entry motion the unconditional sets apply to both entries, and the
        // faceNo == 1 branch then rewrites the second.
        for(int typeNo = 0; typeNo < type_num; ++typeNo)
        {
            for(int motionNo = 0; motionNo < motion_num; ++motionNo)
            {
                for(int faceNo = 0; faceNo < m_tbl_faceNum[typeNo,motionNo]; ++faceNo)
                {
                                
                    if(motionNo == 3)    //diit
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.egao_01;
                    }
                    if(motionNo == 4)    //d2sutando
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.nikkori_02;
                    }
                    if(motionNo == 5)    //diidance
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.egao_02;
                    }
                    // Example: motion 6 ends with entry 0 as gakkari_01 with fream 30, and entry 1
                    // as gakkari_02 with fream -1.
                    if(motionNo == 6)    //d2gutto
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.gakkari_01;
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].fream    = 30.0f;
                        if(faceNo == 1)
                        {
                            m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.gakkari_02;
                            m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].fream    = -1.0f;
                        }
                    }
                    if(motionNo == 7)    //d2hishi
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.gakkari_02;
                    }
                    if(motionNo == 8)    //d2yoroshiku
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.nikkori_02;
                    }
                    if(motionNo == 9)    //d2gatsuteru
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.nikkori_02;
                    }
                    if(motionNo == 10)    //d2kanmoshi
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.nikkori_02;
                    }
                    // Only fream is set here, so entry 0 keeps the default nikkori_01 with fream
                    // 20, and entry 1 becomes nikkori_02 with -1. Motions 13, 16, 19, 40 and 47
                    // follow the same pattern with their own fream values and second faces.
                    if(motionNo == 11)    //d2passhon
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].fream    = 20.0f;
                        if(faceNo == 1)
                        {
                            m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.nikkori_02;
                            m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].fream    = -1.0f;
                        }
                    }
                    if(motionNo == 13)    //dinotutorial
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].fream = 76.0f;
                        if(faceNo == 1)
                        {
                            m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.nikkori_02;
                            m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].fream = -1.0f;
                        }
                    }
                    if(motionNo == 16)    //d2genki
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].fream    = 24.0f;
                        if(faceNo == 1)
                        {
                            m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.wink_03;
                            m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].fream    = -1.0f;
                        }
                    }
                    if(motionNo == 17)    //diotagatsuki
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.wink_03;
                    }
                    if(motionNo == 19)    //dikirhakirasuru
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].fream = 14.0f;
                        if(faceNo == 1)
                        {
                            m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.nikkori_02;
                            m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].fream = -1.0f;
                        }
                    }
                    // Each check is an independent if, so their order does not matter, and motion
                    // 47 sitting between 19 and 25 has no effect on the result.
                    if(motionNo == 47)    //d2wakuwaku
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].fream = 46.0f;
                        if(faceNo == 1)
                        {
                            m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.nikkori_02;
                            m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].fream = -1.0f;
                        }
                    }
                    if(motionNo == 25)    //diyoninuwaroi
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.nikkori_02;
                    }
                    if(motionNo == 26)    //d2myawan
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.nikkori_02;
                    }
                    if(motionNo == 28)    //dipoga
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.gakkari_02;
                    }
                    if(motionNo == 29)    //dioro
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.gakkari_02;
                    }
                    if(motionNo == 37)    //dishoutu
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.gakkari_01;
                    }
                    if(motionNo == 40)    //d2nadenade
                    {
                        m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].fream    = 17.0f;
                        if(faceNo == 1)
                        {
                            m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].faceType = TortezaModelManager.eFaceType.wink_02;
                            m_tbl[typeNo].faceDataArry[motionNo].faceData[faceNo].fream    = -1.0f;
                        }
                    }
                }
            }
        }
    }
    
    /// <summary>
    /// Out-of-range types are ignored and m_type keeps its value; with one type, only 0 passes.
    /// </summary>
    public void SetType(int type)
    {
        if(type < 0 || type >= 1){return;}
        m_type = type;
    }

    public int GetFaceNum(int motionNo)
    {
        // Out-of-range motions report 1 entry rather than failing.
        if(motionNo < 0 || motionNo >= 54){return 1;}
                                     
        return m_tbl[m_type].faceDataArry[motionNo].faceData.Length;
    }
    
    public elreria.sFaceData[] GetFaceDataArry(int motionNo)
    {
        // Callers must handle a null result for motion numbers outside 0 to 53.
        if(motionNo < 0 || motionNo >= 54){Debug.Log("PelsanexMotionFaceTbl : GetFaceDataArry : motonNoErr");return null;}
        
        
        return m_tbl[m_type].faceDataArry[motionNo].faceData;
    }
    
    public elreria.sFaceData GetFaceData(int motionNo,int no)
    {
        // A bad motion number falls back to motion 0's first entry, and a bad entry index falls
        // back to the motion's first entry, so callers always get an entry; every motion has at
        // least one, since the counts are 1 or 2.
        if(motionNo < 0 || motionNo >= 54){Debug.Log("PelsanexMotionFaceTbl : GetFaceData : motonNoErr");return m_tbl[m_type].faceDataArry[0].faceData[0];}
        if(no < 0 || no >= m_tbl[m_type].faceDataArry[motionNo].faceData.Length){Debug.Log("PelsanexMotionFaceTbl : GetFaceData : noErr");return m_tbl[m_type].faceDataArry[motionNo].faceData[0];}

        return m_tbl[m_type].faceDataArry[motionNo].faceData[no];
    }
}
