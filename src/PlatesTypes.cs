/// <summary>
/// Eleven plate choices, talerz_01 to talerz_11, valued 0 to 10.
/// </summary>
public enum PlatesTypes{
		talerz_01,
		talerz_02,
		talerz_03,
		talerz_04,
		talerz_05,
		talerz_06,
		talerz_07,
		talerz_08,
		talerz_09,
		talerz_10,
		talerz_11,
	}
