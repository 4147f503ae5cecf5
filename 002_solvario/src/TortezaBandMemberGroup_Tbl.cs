/// <summary>
/// Band member groups, numbered from 1 in the order of the member colours (0 to 5); the number
/// names the group's result voice bundle (result_call_&lt;rank&gt;_&lt;no&gt;.unity3d).
/// </summary>
public class TortezaBandMemberGroup_Tbl
{
	public enum eTortezaBandMemberGroup_No
	{
		eTortezaBandMemberGroup_No_01 = 1,
		eTortezaBandMemberGroup_No_02,
		eTortezaBandMemberGroup_No_03,
		eTortezaBandMemberGroup_No_04,
		eTortezaBandMemberGroup_No_05,
		eTortezaBandMemberGroup_No_06,
	}
}
