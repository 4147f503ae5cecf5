using UnityEngine;

/// <summary>
/// 트랜젝션 기록
/// </summary>
public class BelvevexTransaction
{
    /// <summary>
    /// 트랜젝션 오류 코드
    /// </summary>
    public enum eTransactionError
    {
        /// <summary>
        /// NONE is 0 and the field default, so a transaction built without an error reads as
        /// successful.
        /// </summary>
        NONE = 0 ,                  ///< 트랜젝션 성공
        UNDEFINED ,                 ///< 미정의 오류
        USER_CANCELLED ,            ///< 유저에 의해 취소됨
        UNSUPPORTED_PLATFORM ,      ///< 미지원 플랫폼
    }

    public string           productId;                              ///< 제품 ID ( 안드로이드 : 구매한 SKU ID )
    public string           transactionIdentifier;                  ///< 트랜젝션 ID ( 안드로이드 : Order ID )
    public string           transactionReceipt;                     ///< 영수증 정보 ( 안드로이드 : JSON 서명 데이터 )
    /// <summary>
    /// Android failures set UNDEFINED or USER_CANCELLED; successful transactions keep NONE.
    /// </summary>
    public eTransactionError transactionError = eTransactionError.NONE;  ///< 에러코드
    public string           jsonText;                               ///< 영수증 ( 안드로이드 : JSON 스트링 )
    public string           jsonSignature;                          ///< 영수증 서명 ( 안드로이드 : 서명 스트링 )
};
