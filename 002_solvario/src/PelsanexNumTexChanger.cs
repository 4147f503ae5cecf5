/*
 * Shows a non-negative number as a row of digit sprites, one sprite-change slot per digit, with
 * the last slot holding the ones digit. Init copies the first m_max_dig slots into a working table
 * and records the start positions of the move objects. For that reason it must run after
 * SetMaxDigNum and before any SetNumber. SetNumber clamps the value, writes each digit, counts the
 * digits the value really has, and can hide the leading slots. moveObject shifts one object along
 * one axis, measured either from its recorded start or from where it is now.
 */
using UnityEngine;

public class PelsanexNumTexChanger : MonoBehaviour
{
    //スプライトリスト
    public  TortezaSpriteChange[]   m_spChange;

    //ゼロを不可視にするか
    public  bool	m_zero_invisble;

    //動かすかどうか
    public  bool	m_move_flg;
    //Yで動かすか
    public  bool	m_dir_y_move;
    //動かすオブジェクトが対象を動かす
    public  GameObject[] m_move_obj;

	//long利用
	public bool m_long_mode;

    //----------------------------------
    //外部制御
    //----------------------------------
    //初期化
    private TortezaSpriteChange[]   m_spChange_tbl;


    //int型チェック用
    [SerializeField]
    private int     m_max_dig = 1;
    [SerializeField] 
    private int     m_max_num = 999;
    [SerializeField] 
	private long     m_max_num_long = 999;

    //数桁か取得用
    private int     m_dig_num;
    /// <summary>
    /// Holds the clamped value from the last int SetNumber. The digit loop consumes num, so the
    /// digit count is taken from this copy.
    /// </summary>
    private int     m_num;
    private long     m_num_long;

    //数字の桁移動用
    private Vector3[]  m_move_obj_pos;


    public void Init()
    {
        // Sized by m_max_dig as it is at this moment, so a later SetMaxDigNum changes nothing
        // until Init runs again.
        m_spChange_tbl = new TortezaSpriteChange[m_max_dig];

        for( int i = 0; i < m_max_dig;  i++ )
        {
                m_spChange_tbl[i] = m_spChange[i];      
        }

        //動かすオブジェクト初期化
        m_move_obj_pos = new Vector3[m_move_obj.Length];
        for( int i = 0; i < m_move_obj.Length; i++ )
        {
            m_move_obj_pos[i] = m_move_obj[i].transform.localPosition;
        }

        m_num = 0;

    }
    //---------------------------------------------------
    //外部設定
    //---------------------------------------------------
    public void SetNumber( int num )
	{
		//long利用のときははじく
		if( m_long_mode == true ){
			return;
		}

        //最初のチェック
        if( (int)(num) < 0 )    num = 0;
        // Clamps into 0..m_max_num. With the default 999, an input of 1500 is shown as 999.
        if( (int)(num) > m_max_num )   num = m_max_num;

        m_num = (int)(num);

        //数字の桁から、必要数を調べる
        int dig_num;
        // Takes digits starting from the ones place and fills the slots from last to first. For
        // example, 305 on four slots becomes 0,3,0,5. Any digits beyond m_max_dig slots are
        // dropped.
        for( int j = 0; j < m_max_dig; j++ )
        {
            dig_num = (int)(num % 10);
            m_spChange_tbl[m_max_dig - j - 1].SetSprite( dig_num );

            //1桁消す
            num = (int)(num / 10);

        }

        //数桁利用してるか
        int check_num = 10;
        int check_dig = 1;
        // Counts the value's digits. For 305, 305/10 and 305/100 are nonzero and 305/1000 is zero,
        // which gives 3. A value of 0 counts as one digit.
        while( true )
        {
            if( (int)(m_num / check_num) == 0 ) break;

            check_num *= 10;
            check_dig += 1;
        }

        m_dig_num = check_dig;

        //必要桁以外は不表示にする
        for( int i = 0; i < m_max_dig ; i++ )
        {
            // Shows every slot again first, so leading slots hidden by an earlier, shorter value
            // come back.
            m_spChange[i].SetVisible( true );
        }

        if( m_zero_invisble == false )  return;

        int dig_count = 0;
        // Walks from the ones slot leftward and hides every slot past the digit count. For 305 on
        // four slots only slot 0 is hidden. For 0 only the last slot stays visible, showing a
        // single 0.
        for( int i = m_max_dig - 1 ; i >= 0; i-- )
        {
            int num_max = (int)(m_dig_num - 1);
            if( (int)(dig_count) > num_max )
            {
                m_spChange[i].SetVisible( false );
            }
            dig_count++;
        }
    }

	//longの時はこれで大丈夫
	public void SetNumber( long num )
	{
		//最初のチェック
		if( num < 0 )    num = 0;
		// Unlike the int overload, this one runs whether or not m_long_mode is set, and it clamps
		// to m_max_num_long.
		if( num > m_max_num_long )   num = m_max_num_long;

		m_num_long = num;

		//数字の桁から、必要数を調べる
		long dig_num;
		for( int j = 0; j < m_max_dig; j++ )
		{
			dig_num = num % 10;
			// Each digit is in 0..9, so the cast to int loses nothing.
			m_spChange_tbl[m_max_dig - j - 1].SetSprite( (int)(dig_num) );

			//1桁消す
			num = num / 10;

		}

		//数桁利用してるか
		long check_num = 10;
		int  check_dig = 1;
		while( true )
		{
			if( m_num_long / check_num == 0 ) break;

			check_num *= 10;
			check_dig += 1;
		}

		m_dig_num = check_dig;

		//必要桁以外は不表示にする
		for( int i = 0; i < m_max_dig ; i++ )
		{
			m_spChange[i].SetVisible( true );
		}

		if( m_zero_invisble == false )  return;

		int dig_count = 0;
		for( int i = m_max_dig - 1 ; i >= 0; i-- )
		{
			int num_max = (int)(m_dig_num - 1);
			if( dig_count > num_max )
			{
				m_spChange[i].SetVisible( false );
			}
			dig_count++;
		}
	}


    public void moveObject( int objNo, int move, bool firstPos=false )
    {
        if( m_move_flg == false ) return;

        if( objNo >= m_move_obj.Length )  
        {
            Debug.Log( "PelsanexNumTexChanger : moveObject() : objNo Over !" );
            return;
        }

        Vector3 addPos = new Vector3( 0, 0, 0 );

        //動かして欲しい量を算出
        if( m_dir_y_move == true )
        {
            // Moves along Y in local units when m_dir_y_move is set, otherwise along X.
            addPos.y += move;
        }
        else
        {
            addPos.x += move;
        }
        //最初からだったら、元の位置から計算する
        if( firstPos == true )
        {
            // Measures from the position recorded in Init, so repeated calls with the same move
            // land in the same place. The else branch adds to the current position instead: from a
            // start x of 10, two calls with move 5 reach 20 rather than 15.
            addPos = m_move_obj_pos[objNo] + addPos;
        }
        else
        {
            addPos = m_move_obj[objNo].transform.localPosition + addPos;
        }
        m_move_obj[objNo].transform.localPosition = addPos;
    }

    //----------------------------------------------
    //外部取得
    //----------------------------------------------
    public void SetMaxDigNum( int num )
    {
        // Takes effect only at the next Init, which is where the digit table is sized.
        m_max_dig   = num;
    }
    public void SetMaxNum( int num )
    {
        // The next int SetNumber uses this as its upper clamp.
        m_max_num   = num;
    }
	public void SetMaxNum( long num )
	{
		m_max_num_long = num;
	}
    public int GetNowDigNum()
    {
        // Digit count from the last SetNumber, or 0 if SetNumber has not been called yet.
        return m_dig_num;
    }
}
