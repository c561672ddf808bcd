/// <summary>
/// Names ninety candy decorations with implicit values counted from 0, so each numbered member's
/// value is its suffix minus one; for example, cukierek010 is 9.
/// </summary>
public enum CandiesTypes
{
	
	/// <summary>
	/// Blank lines split the members into ten runs of nine, but they carry no meaning to the
	/// compiler, so only declaration order sets each value.
	/// </summary>
	decorating_cukierek001,
	decorating_cukierek002,
	decorating_cukierek003,
	decorating_cukierek004,
	decorating_cukierek005,
	decorating_cukierek006,
	decorating_cukierek007,
	decorating_cukierek008,
	decorating_cukierek009,
	
	/// <summary>
	/// Adding a member anywhere above changes the integer value of every member after it.
	/// </summary>
	decorating_cukierek010,
	decorating_cukierek011,
	decorating_cukierek012,
	decorating_cukierek013,
	decorating_cukierek014,
	decorating_cukierek015,
	decorating_cukierek016,
	decorating_cukierek017,
	decorating_cukierek018,
	
	decorating_cukierek019,
	decorating_cukierek020,
	decorating_cukierek021,
	decorating_cukierek022,
	decorating_cukierek023,
	decorating_cukierek024,
	decorating_cukierek025,
	decorating_cukierek026,
	decorating_cukierek027,
	
	decorating_cukierek028,
	decorating_cukierek029,
	decorating_cukierek030,
	decorating_cukierek031,
	decorating_cukierek032,
	decorating_cukierek033,
	decorating_cukierek034,
	decorating_cukierek035,
	decorating_cukierek036,
	
	decorating_cukierek037,
	decorating_cukierek038,
	decorating_cukierek039,
	decorating_cukierek040,
	decorating_cukierek041,
	decorating_cukierek042,
	decorating_cukierek043,
	decorating_cukierek044,
	decorating_cukierek045,
	
	decorating_cukierek046,
	decorating_cukierek047,
	decorating_cukierek048,
	decorating_cukierek049,
	decorating_cukierek050,
	decorating_cukierek051,
	decorating_cukierek052,
	decorating_cukierek053,
	decorating_cukierek054,
	
	decorating_cukierek055,
	decorating_cukierek056,
	decorating_cukierek057,
	decorating_cukierek058,
	decorating_cukierek059,
	decorating_cukierek060,
	decorating_cukierek061,
	decorating_cukierek062,
	decorating_cukierek063,
	
	decorating_cukierek064,
	decorating_cukierek065,
	decorating_cukierek066,
	decorating_cukierek067,
	decorating_cukierek068,
	decorating_cukierek069,
	decorating_cukierek070,
	decorating_cukierek071,
	decorating_cukierek072,
	
	decorating_cukierek073,
	decorating_cukierek074,
	decorating_cukierek075,
	decorating_cukierek076,
	decorating_cukierek077,
	decorating_cukierek078,
	decorating_cukierek079,
	decorating_cukierek080,
	decorating_cukierek081,
	
	/// <summary>
	/// This last run mixes the final three numbered candies with six laseczka members, which
	/// continue the count: laseczka_01 is 84 and laseczka_06 is 89.
	/// </summary>
	decorating_cukierek082,
	decorating_cukierek083,
	decorating_cukierek084,
	decorating_cukierek_laseczka_01,
	decorating_cukierek_laseczka_02,
	decorating_cukierek_laseczka_03,
	decorating_cukierek_laseczka_04,
	decorating_cukierek_laseczka_05,
	/// <summary>
	/// The trailing comma after the last member is legal C# and adds no member.
	/// </summary>
	decorating_cukierek_laseczka_06,
}
