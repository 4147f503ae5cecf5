using UnityEngine;

/// <summary>
/// 자막 정보
/// </summary>
public class BelvevexSubtitleEntry
{
    public BelvevexSubtitleEntry()
    {
    }

    public float Start { get; set; }            ///< 표시시작시간
    public float End { get; set; }              ///< 표시완료시간
    public string Text { get; set; }            ///< 표시할 스트링
    public Color Color { get; set; }            ///< 표시 색상
    public bool Playing { get; set; }           ///< 표시중 여부
    public BelvevexSubtitleSprite Sprite { get; set; } ///< 표시할 스프라이트 개체

    /// <summary>
    /// CSV 파일 단일 라인 파싱
    /// </summary>
    /// <param name="csv">단일 라인 CSV 파일</param>
    /// <returns>파싱한 정보</returns>
    public static BelvevexSubtitleEntry ParseCSV( BelvevexCSVEntry csv )
    {
        // Times are multiplied by 1000 to match the renderer's millisecond clock, so 2.5 becomes
        // 2500. Sprite and Playing keep their defaults.
        return new BelvevexSubtitleEntry()
        {
            Start = BelvevexMath.ParseTime24( csv.GetString( "Start") ) * 1000.0f,
            End = BelvevexMath.ParseTime24( csv.GetString( "End" ) ) * 1000.0f,
            Text = csv.GetString( "Text" ),
            Color = csv.GetValue<Color>( "Color" ),
        };
    }
}
